/*
 * Shows one of two sprites for a thumbnail's elemental attribute. None shows the slot sprite. Any
 * other attribute shows the extension sprite, named by the small or large sprite name depending on
 * _iconScale. Color and depth are applied to both sprites, and depth is also applied on Awake.
 */
using Obtero;
using static Obtero.Const;
using UnityEngine;

public class ThumbExtensionIcon : MonoBehaviour
{
    private enum IconScale
    {
        Small,
        Large,
    }
    [SerializeField]
    private IconScale _iconScale;
    [SerializeField]
    private UISprite _extensionIcon;
    [SerializeField]
    private UISprite _slotIcon;
    [SerializeField]
    private int _depth = 50;

    public Color color
    {
        set
        {
            _slotIcon.color = value;
            _extensionIcon.color = value;
        }
        // Reads only the slot sprite's color, which matches the extension sprite only when both
        // were set through this property.
        get { return _slotIcon.color; }
    }

    public int depth
    {
        set
        {
            _depth = value;
            SetDepth();
        }
        get { return _depth; }
    }

    void Awake()
    {
        SetDepth();
    }

    private void SetDepth()
    {
        _slotIcon.depth = _depth;
        _extensionIcon.depth = _depth;
    }

    public void Setup(ElementalAttribute ea)
    {
        // Exactly one of the two sprites is active after each call.
        if (ea == ElementalAttribute.None)
        {
            _slotIcon.gameObject.SetActive(true);
            _extensionIcon.gameObject.SetActive(false);
        }
        else
        {
            _slotIcon.gameObject.SetActive(false);
            _extensionIcon.gameObject.SetActive(true);
            if (_iconScale == IconScale.Small)
            {
                _extensionIcon.spriteName = ea.ThumbIconSpriteName();
            }
            else
            {
                _extensionIcon.spriteName = ea.ThumbLargeIconSpriteName();
            }
            // Resizes the sprite to the native size of the newly chosen sprite.
            _extensionIcon.MakePixelPerfect();
        }
    }
}
