/*
 * Font lookup for edit mode, when BitmapFontManager does not route to the runtime cache. Each call
 * reloads the original and prefab fonts from Resources and keeps the prefabs with the requested
 * material. It keys them by the pixel size BitmapFontManager.CalcPixel derives from their scale,
 * and nothing is cached between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class BitmapFontEditorManager
{
    private static BitmapFontEditorManager _instance;

    public static BitmapFontEditorManager Instance
    {
        get
        {
            // Created on first access and kept afterwards.
            if (_instance == null)
            {
                _instance = new BitmapFontEditorManager();
            }
            return _instance;
        }
    }

    public Dictionary<int, UIFont> LoadFontPrefabDict(Material fontMaterial)
    {
        var originalFonts = BitmapFontManager.LoadAllOriginalFonts();
        var fonts = BitmapFontManager.LoadAllFontPrefabs(originalFonts);
        if (fonts == null)
        {
            Debug.LogError("字體prefab讀取失敗");
            return null;
        }
        var fontDict = new Dictionary<int, UIFont>();
        foreach (var font in fonts)
        {
            if (font != null && font.material == fontMaterial)
            {
                var pixel = BitmapFontManager.CalcPixel(font);
                // Prefabs that work out to the same pixel size share a key, and the later one in
                // load order wins.
                fontDict[pixel] = font;
            }
        }
        return fontDict;
    }

    public int[] GetPrefabFontPixels(Material fontMaterial)
    {
        var fontDict = LoadFontPrefabDict(fontMaterial);
        if (fontDict == null)
        {
            return null;
        }
        // Pixel sizes in the dictionary's key order, without sorting.
        return new List<int>(fontDict.Keys).ToArray();
    }

    public UIFont GetFont(Material fontMaterial, int pixelSize)
    {
        var fontDict = LoadFontPrefabDict(fontMaterial);
        if (fontDict == null)
        {
            Debug.LogError("字體prefab的辭典不存在");
            return null;
        }
        if (!fontDict.ContainsKey(pixelSize))
        {
            Debug.LogError("要求了未收錄在字體prefab辭典的東西");
            return null;
        }
        return fontDict[pixelSize];
    }

    public UIFont GetFont(string fontPrefabName)
    {
        var originalFonts = BitmapFontManager.LoadAllOriginalFonts();
        var fonts = BitmapFontManager.LoadAllFontPrefabs(originalFonts);
        // Returns null when no prefab has that name.
        return fonts.Find(m => m.name == fontPrefabName);
    }
}
