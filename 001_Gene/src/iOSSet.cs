/*
 * Serializable struct of iOS build settings, whose build number is a string, not an integer.
 */
using System;
using UnityEngine;

namespace Gene
{
    [Serializable]
    public struct iOSSet
    {
        [SerializeField]
        public string Productname;
        public string BundleID;
        public string BundleVersion;
        public string BuildNumber;
        public string DataLog;
    }
}
