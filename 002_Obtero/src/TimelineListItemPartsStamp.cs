/*
 * Shows a cheer stamp by passing the sprite name for its stamp id to an asset-bundle sprite. The
 * item's height is its y offset plus the stamp image height plus 10.
 */
using UnityEngine;

/// <summary>
/// 応援スタンプのListItem
/// </summary>
public class TimelineListItemPartsStamp : TimelineListItemPartsBase
{
    private const int OFFSET_HEIGHT = 10;

    [SerializeField]
    private UISprite _stampImage;

    [SerializeField]
    private AssetBundleSprite _assetbundleSprite;

    #region Override
    public override int GetHeight()
    {
        // The height is read from _stampImage, while the stamp name goes to _assetbundleSprite.
        return (int)transform.localPosition.y + _stampImage.height + OFFSET_HEIGHT;
    }

    public override void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param)
    {
        base.SetParam(listItem, param);
        var actionParam = param.actionParam as TimelineListItem.StampActionParam;
        _assetbundleSprite.UpdateSpriteName(SpriteNameUtil.GetStampName(actionParam.stampId));
    }
    #endregion
}
