/*
 * Asset that holds, for each font material, the base pixel size and a scale for each named font
 * prefab; BitmapFontManager reads it to size prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BitmapFontMaterialSetting : ScriptableObject
{
    [SerializeField]
    List<Param> _paramList;
    public List<Param> paramList { get { return _paramList; } }

    [Serializable]
    public class Param {
        public Material fontMaterial;
        public int size;
        public List<NamePixelSize> namePixelSizes;
    }

    [Serializable]
    public class NamePixelSize
    {
        public string name;
        /// <summary>
        /// Scale written to the prefab's pixelSize; with a base size of 32, 0.5 means 16 pixels.
        /// </summary>
        public float pixelSize;
    }
}
