/*
 * Runtime font cache. Awake loads the original fonts and configured prefabs and registers this
 * object with BitmapFontManager, which sends play-mode lookups here. A request by material and
 * pixel size is turned into a scale with CalcSize. A prefab or earlier copy with that material and
 * scale is reused; otherwise a copy of the original font is made with that scale, parented under
 * this object and cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class BitmapFontInstanceManager : MonoBehaviour
{
    private List<UIFont> _originalFonts;
    private List<UIFont> _fonts;

    private void Awake()
    {
        Prepare();
    }

    private void Prepare()
    {
        _originalFonts = BitmapFontManager.LoadAllOriginalFonts();
        _fonts = BitmapFontManager.LoadAllFontPrefabs(_originalFonts);
        BitmapFontManager.SetInstanceManager(this);
    }
    
    public UIFont GetFont(Material fontMaterial, int pixel)
    {
        // Pixel sizes below 1 are raised to 1 before the scale is worked out.
        if (pixel < 1)
        {
            pixel = 1;
        }
        var originalFont = _originalFonts.Find(m => m.material == fontMaterial);
        if (originalFont == null)
        {
            Debug.LogError("被指定的material與持有同樣material的UIFont無法登錄");
            return null;
        }
        // CalcSize rounds to three decimals, so a given pixel size always yields the same float
        // and the equality test below finds earlier copies.
        var size = BitmapFontManager.CalcSize(originalFont, pixel);
        var font = _fonts.Find(m => m.material == fontMaterial && m.pixelSize == size);
        if (font == null)
        {
            font = CreateFontInstance(fontMaterial, size, pixel);
        }
        return font;
    }

    public UIFont GetFont(string fontPrefabName)
    {
        return _fonts.Find(m=>m.name == fontPrefabName);
    }

    private UIFont CreateFontInstance(Material material, float size, int pixel)
    {
        var orgFont = _originalFonts.Find(m=> m.material == material);
        if (orgFont == null)
        {
            Debug.LogError("找不到自訂字體");
            return null;
        }

        var orgFontBMFont = orgFont.bmFont;
        // The original's bmFont is cleared during Instantiate so the copy is made without it, and
        // then the same BMFont object is put back on both.
        orgFont.bmFont = null;
        var newFont = Instantiate(orgFont);
        newFont.bmFont = orgFontBMFont;
        orgFont.bmFont = orgFontBMFont;

        if (newFont == null)
        {
            Debug.Log("UIFont生成instance失敗");
            return null;
        }
        // For an original named Main at 24 pixels, the copy is named Main_24px.
        newFont.name = orgFont.name + "_" + pixel + "px";
        newFont.pixelSize = size;
        newFont.transform.parent = this.transform;
        _fonts.Add(newFont);
        return newFont;
    }
}
