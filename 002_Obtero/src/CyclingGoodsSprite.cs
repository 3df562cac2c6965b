/*
 * Loads a goods sprite asynchronously from an event asset bundle chosen by event and item id. It
 * assigns the sprite to whichever of a UI2DSprite and a SpriteRenderer are set and enabled.
 * UpdateSprite starts a new load only when the ids change. ChangeSize scales the object to a
 * target size, and Show re-applies that size once a sprite has arrived in the renderer.
 */
using UnityEngine;
using Obtero.Assets;

public class CyclingGoodsSprite : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private SpriteRenderer _spriteRender;

    [SerializeField]
    private UI2DSprite _uiSprite;

    [SerializeField]
    private int _eventId;

    [SerializeField]
    private int _itemId;

    [SerializeField]
    private bool _isMakePixelPerfect;

    private float _size;

    public void Show()
    {
        // At least one render target must be assigned; with neither, no load is started.
        if (_spriteRender == null && _uiSprite == null)
        {
            Debug.LogError("invalid fields");
            return;
        }

        // Both names come from the ids: item 3 in event 12 loads "cycling_goods_3" from
        // "event_cycling_ui_12".
        var spriteName = string.Format("cycling_goods_{0}", _itemId);
        var assetBundleName = string.Format("event_cycling_ui_{0}", _eventId);

        this.GetContext().BeginLoad<Sprite>(assetBundleName, spriteName).ContinueWith(
            op =>
            {
                // A failed load leaves both targets showing whatever sprite they had.
                if (op.Result != null)
                {
                    // this != null uses Unity's destroyed-object check, so a load that completes
                    // after the component is destroyed changes nothing; disabled targets are
                    // skipped.
                    if (this != null && _uiSprite != null && _uiSprite.enabled)
                    {
                        _uiSprite.sprite2D = op.Result;
                        if (_isMakePixelPerfect)
                        {
                            _uiSprite.MakePixelPerfect();
                        }
                    }
                    if (this != null && _spriteRender != null && _spriteRender.enabled)
                    {
                        _spriteRender.sprite = op.Result;
                        if (_size > 0)
                        {
                            ChangeSize(_size);
                        }
                    }
                }
            }
        );
    }

    public void UpdateSprite(int itemId)
    {
        UpdateSprite(_eventId, itemId);
    }

    public void UpdateSprite(int eventId, int itemId)
    {
        // The comparison is against the current fields, including inspector values, so asking for
        // the ids already stored starts no load.
        if (_eventId != eventId || _itemId != itemId)
        {
            _eventId = eventId;
            _itemId = itemId;
            Show();
        }
    }

    /// <summary>
    /// Scales so the sprite's bounds measure size by size; a size asked before a sprite has
    /// loaded into the SpriteRenderer is applied when it loads.
    /// </summary>
    public void ChangeSize(float size)
    {
        _size = size;
        if (_spriteRender != null && _spriteRender.sprite != null)
        {
            var bound = _spriteRender.sprite.bounds;
            // Scale is the requested size over the sprite's bounds: bounds 2×4 with size 1 give
            // scale 0.5, 0.25.
            transform.localScale = new Vector3(size / bound.size.x, size / bound.size.y, 1);
        }
    }
}
