/*
 * Core bitmap font logic. The static constructor wires BitmapFontLabelSupporter's delegates to
 * GetFont and to prefab loading. GetFont sends requests to the registered
 * BitmapFontInstanceManager while playing and to BitmapFontEditorManager in edit mode. Fonts come
 * from Resources, with BitmapFontMaterialSetting giving each material's base pixel size and each
 * prefab's scale. CalcSize and CalcPixel convert between pixels and scale through that base size.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BitmapFontManager {
    private const string PATH_ORIGINALS = "Fonts/Originals";
    private const string PATH_PREFABS = "Fonts/Prefabs";
    private const string PATH_SETTING = "Fonts/Settings/BitmapFontMaterialSetting";

	/// <summary>
	/// When true, loaded prefabs receive the BMFont of the original font with the same material.
	/// </summary>
	public static bool attachBMFont;

    private static BitmapFontInstanceManager _instanceManager = null;

    static BitmapFontManager()
    {
        attachBMFont = true;
        BitmapFontLabelSupporter.onGetFont = GetFont;
        BitmapFontLabelSupporter.onGetFontFromName = GetFont;
        BitmapFontLabelSupporter.onRequireLoadAllFontPrefabs = OnRequireLoadAllFontPrefabs;
    }

    /// <summary>
    /// The body is empty, but calling it runs the static constructor, which installs the label
    /// supporter delegates.
    /// </summary>
    public static void InitOnEditor()
    {
    }

    public static void SetInstanceManager(BitmapFontInstanceManager instanceManager)
    {
        _instanceManager = instanceManager;
    }

    public static UIFont GetFont(string fontPrefabName)
    {
        if (string.IsNullOrEmpty(fontPrefabName))
        {
            return null;
        }

        // In play mode there is no fallback: without a registered instance manager, the lookup
        // logs an error and returns null.
        if (Application.isPlaying)
        {
            if (_instanceManager != null)
            {
                return _instanceManager.GetFont(fontPrefabName);
            }
            else
            {
                Debug.LogError("找不到經理");
                return null;
            }
        }
        else
        {
            return BitmapFontEditorManager.Instance.GetFont(fontPrefabName);
        }
    }

    public static UIFont GetFont(Material fontMaterial, int pixelSize)
    {
        if (Application.isPlaying)
        {
            if (_instanceManager != null)
            {
                return _instanceManager.GetFont(fontMaterial, pixelSize);
            }
            else
            {
                Debug.LogError("找不到經理");
                return null;
            }
        }
        else
        {
            return BitmapFontEditorManager.Instance.GetFont(fontMaterial, pixelSize);
        }
    }

    public static List<UIFont> LoadAllOriginalFonts()
    {
        var fonts = new List<UIFont>(Resources.LoadAll<UIFont>(PATH_ORIGINALS));
        return fonts;
    }

    /// <summary>
    /// Prefabs are changed in place. Each gets its pixelSize from the setting entry matching its
    /// material and name, and the original's BMFont when attachBMFont is set. A prefab with no such
    /// entries, or with no original of the same material, makes the lookups throw.
    /// </summary>
    public static List<UIFont> LoadAllFontPrefabs(List<UIFont> originalFonts)
    {
        var loadedFonts = new List<UIFont>();

        var originalFontBMFonts = new Dictionary<int, BMFont>();
        foreach (var originalFont in originalFonts)
        {
            // Keyed by material instance ID; if two originals share a material, the last one's
            // BMFont is kept.
            originalFontBMFonts[originalFont.material.GetInstanceID()] = originalFont.bmFont;
        }

        var setting = Resources.Load<BitmapFontMaterialSetting>(PATH_SETTING);

        var fonts = Resources.LoadAll<UIFont>(PATH_PREFABS);
        foreach (var font in fonts)
        {
            var param = setting.paramList.Find(p => p.fontMaterial == font.material);
            var namePixelSize = param.namePixelSizes.Find(nps => string.Equals(nps.name, font.name));

            if (attachBMFont)
            {
                font.bmFont = originalFontBMFonts[font.material.GetInstanceID()];
            }
            font.pixelSize = namePixelSize.pixelSize;

            loadedFonts.Add(font);
        }
        return loadedFonts;
    }

    private static void OnRequireLoadAllFontPrefabs()
    {
        var originalFonts = LoadAllOriginalFonts();
        // The returned list is dropped; the call still matters because it sets fields on the
        // loaded prefab assets.
        LoadAllFontPrefabs(originalFonts);
    }

    /// <summary>
    /// Returns null and logs an error when the setting asset or the material's entry is missing.
    /// </summary>
    public static int? GetFontBasePixel(Material fontMaterial)
    {
        var setting = Resources.Load<BitmapFontMaterialSetting>(PATH_SETTING);

        if (setting == null)
        {
            Debug.LogError("沒找到設定的資料");
            return null;
        }

        var param = setting.paramList.Find(m => m.fontMaterial == fontMaterial);
        if (param == null)
        {
            Debug.LogError("沒有找到被要求material(字體)的設定參數");
            return null;
        }

        return param.size;
    }

    /// <summary>
    /// The scale is pixel divided by the base size, rounded to three decimals and clamped to
    /// 0.25–4. With base 32, 24 px gives 0.75, 5 px gives 0.156 and is raised to 0.25, and 200 px
    /// gives 6.25 and is cut to 4. Without a base size, 0.25 is returned.
    /// </summary>
    public static float CalcSize(UIFont font, int pixel)
    {
        var newFontSize = GetFontBasePixel(font.material);
        if (!newFontSize.HasValue)
        {
            return 0.25f;
        }
        var size = pixel / (float)newFontSize.Value;
        size = Mathf.Round(size * 1000f) / 1000f;
        size = Mathf.Clamp(size, 0.25f, 4);
        return size;
    }

    /// <summary>
    /// The reverse of CalcSize: base 32 and scale 0.75 give 24, and without a base size the result
    /// is 0.
    /// </summary>
    public static int CalcPixel(UIFont font, float size)
    {
        var newFontSize = GetFontBasePixel(font.material);
        if (!newFontSize.HasValue)
        {
            return 0;
        }
        return Mathf.RoundToInt(newFontSize.Value * size);
    }

    public static int CalcPixel(UIFont font)
    {
        return CalcPixel(font, font.pixelSize);
    }
}
