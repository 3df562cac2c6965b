/*
 * Serializable struct of Android build settings, stored inline wherever Unity serializes a field
 * of this type.
 */
using System;
using UnityEngine;

namespace Gene
{
    [Serializable]
    public struct AndriodSet
    {
        [SerializeField]
        public string Productname;
        public string BundleID;
        public string BundleVersion;
        /// <summary>
        /// Integer version code, while the version above is a free-form string.
        /// </summary>
        public int BuildVersionCode;
        public string DataLog;

        public bool GoogleAndriodProject;
    }
}
