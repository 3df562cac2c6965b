/*
 * Chooses a bitmap font for the UILabel on the same object, either by material and pixel size or
 * by prefab name. Lookups go through the static delegates, which BitmapFontManager's static
 * constructor assigns, so that constructor must have run before a label resolves its font. Start
 * fills in a font only when the label has none. A set material with a positive pixel goes through
 * onGetFont; otherwise a stored prefab name goes through onGetFontFromName. A successful material
 * lookup stores the font's name in _fontPrefabName.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class BitmapFontLabelSupporter : MonoBehaviour {

    public static FontDelegate onGetFont;
    public static FontNameDelegate onGetFontFromName;
    public static LoadFontDelegate onRequireLoadAllFontPrefabs;
    public delegate UIFont FontDelegate(Material fontMaterial, int pixel);
    public delegate UIFont FontNameDelegate(string fontName);
    public delegate void LoadFontDelegate();

	public Material fontMaterial;
	/// <summary>
	/// Set by SetPixel; while it is 0, Start falls back to the prefab name.
	/// </summary>
	[HideInInspector] public int pixel;
    [SerializeField] private string _fontPrefabName;

    private UILabel _label;

    /// <summary>
    /// The label this supporter attached.
    /// </summary>
    public UILabel label
    {
        get
        {
            return _label;
        }
    }

    void Awake()
    {
        Prepare();
    }

	// Use this for initialization
	void Start () {
		SetFont();
	}

    [ContextMenu("Set Font Prefab")]
	void SetFont () {
        // バッチング時に使用できないため Start で入れる.
        if (_label != null && _label.bitmapFont == null)
        {
            if (fontMaterial != null && pixel > 0)
            {
                UpdateFont();
            }
            else if (!string.IsNullOrEmpty(_fontPrefabName))
            {
                UIFont font = onGetFontFromName(_fontPrefabName);
                _label.bitmapFont = font;

                if (font != null && fontMaterial == null)
                {
                    // A font found by name supplies the material, so later SetPixel calls can find
                    // other sizes of the same font.
                    fontMaterial = font.material;
                }
            }
        }
	}

    private void Prepare()
    {
        if (_label == null)
        {
            _label = GetComponent<UILabel>();
        }
    }

	public void SetPixel(int pixel){
        if (0 < pixel)
        {
			this.pixel = pixel;
            UpdateFont();
        }
	}

	void UpdateFont() {
        Prepare();
        if (fontMaterial == null)
        {
            Debug.LogError("未設定Font Material");
            return;
        }

        UIFont font = onGetFont(fontMaterial, pixel);

        if (font == null)
        {
            Debug.LogError("找不到字體");
            return;
        }
        _label.bitmapFont = font;
        _fontPrefabName = font.name;
	}
}
