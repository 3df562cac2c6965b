/*
 * Moves a sprite so that the visible area of its atlas image, rather than the widget rectangle, is
 * centred on the parent's origin. Reposition runs every LateUpdate, also in edit mode, or from the
 * context menu. With _playOneTimes set, the component disables itself after the first pass.
 */
using Beltelio.Scene;
using UnityEngine;

[ExecuteInEditMode]
public class AlignUISprite : BaseScript
{
    [SerializeField]
    private UISprite _sprite;

    [SerializeField]
    private bool _playOneTimes;

    // 参考 AtlasMaker.Atlas.AddSprite
    private Transform _spriteTransform;

    private void LateUpdate()
    {
        Reposition();
        if (_playOneTimes)
        {
            enabled = false;
        }
    }

    [ContextMenu("Reposition")]
    public void Reposition()
    {
        UISpriteData spriteData = _sprite != null ? _sprite.GetAtlasSprite() : null;
        if (spriteData == null)
        {
            Debug.LogError("sprite or spriteData is null");
            return;
        }

        // Only the centre pivot is handled, so any other pivot is overwritten before measuring.
        if (_sprite.pivot != UIWidget.Pivot.Center)
        {
            _sprite.pivot = UIWidget.Pivot.Center;
            Debug.LogWarning("只能對應UIWidget.Pivot.Center");
        }

        if (_spriteTransform == null)
        {
            _spriteTransform = _sprite.transform;
        }

        // The offset is negated so that the image centre lands at local zero. For example,
        // paddingLeft 20, atlas width 40 and widget width 60 give 20 + 20 - 30 = 10, so x becomes
        // -10.
        Vector2 spritePos = GetSpritePivotPosition(_sprite, UIWidget.Pivot.Center);
        Vector3 localPosition = _spriteTransform.localPosition;
        localPosition.x = -spritePos.x;
        localPosition.y = -spritePos.y;
        _spriteTransform.localPosition = localPosition;
    }

    private Vector2 GetSpritePivotPosition(UISprite sprite, UIWidget.Pivot pivot)
    {
        Vector2 touchPosition = Vector2.zero;

        UISpriteData spriteData = sprite != null ? sprite.GetAtlasSprite() : null;
        if (spriteData == null)
        {
            Debug.LogError("sprite or spriteData is null");
            return touchPosition;
        }

        // Integer division drops odd pixels: a width of 41 gives 20.
        int halfWidth = spriteData.width / 2;
        int halfHeight = spriteData.height / 2;
        switch (pivot)
        {
            case UIWidget.Pivot.Center:
                {
                    touchPosition.x = spriteData.paddingLeft + halfWidth;
                    touchPosition.y = spriteData.paddingBottom + halfHeight;
                    break;
                }
            default:
                {
                    Debug.LogError("只能對應UIWidget.Pivot.Center");
                    break;
                }
        }

        int halfWidgetWidth = sprite.width / 2;
        int halfWidgetHeight = sprite.height / 2;
        touchPosition.x -= halfWidgetWidth;
        touchPosition.y -= halfWidgetHeight;

        return touchPosition;
    }
}
