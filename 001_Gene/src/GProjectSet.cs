/*
 * Asset holding debug build flags plus one Android and one iOS settings struct, both serialized
 * inline.
 */
using System;
using UnityEngine;

namespace Gene
{
    [Serializable]
    public class GProjectSet : ScriptableObject 
    {
        public bool IsDevelopmentBuild;
        public bool EnableScriptDebugging;
        [SerializeField]
        public AndriodSet Andriod = new AndriodSet();
        public iOSSet iOS = new iOSSet();
    }
}
