/*
 * Asset holding SDK identifiers, API key, region, language, orientation, an image and Facebook
 * settings, all edited and stored by Unity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gene
{
    [Serializable]
    public class SDKSet : ScriptableObject
    {
        [SerializeField]
        public string APPID;
        public string APIKEY;
        public EVersionZone zone;
        public ELanguage language;
        public EOrientation orientation;

        public Texture2D GameImage;

        public string FBAppID;

        /// <summary>
        /// No initializer, so its entries come only from the serialized asset.
        /// </summary>
        public List<string> FB_Permissions;

        public string Packagename;
        public string IosAppID;
    }
}
