/*
 * A grid item that shows a stamp image. Setup stores the stamp param, sets the sprite from the
 * stamp's id and shows the image, then the base setup parks the content off to the side.
 */
using UnityEngine;

/// <summary>
/// スタンプ
/// </summary>
public class TimelineGridItemStamp : TimelineGridItemBase
{
    public class TimelineGridItemStampParam : GridItemParam
    {
        public TimelineGridItemStampParam(int id, GridItemClickCallback callback)
            :base(callback)
        {
            this.id = id;
        }

        public int id { get; set; }
    }

    [SerializeField]
    private AssetBundleSprite _stampImage;

    private TimelineGridItemStampParam _stampParam;
    public TimelineGridItemStampParam stampParam
    {
        get { return _stampParam; }
    }

    public override void Init()
    {
        base.Init();
    }

    public override void Setup(GridItemParam param)
    {
        // The cast requires a TimelineGridItemStampParam; any other param type throws here.
        _stampParam = (TimelineGridItemStampParam)param;
        _stampImage.UpdateSpriteName(SpriteNameUtil.GetStampName(_stampParam.id));
        _stampImage.gameObject.SetActive(true);

        base.Setup(param);
    }

    public override void OnClickSelf()
    {
        base.OnClickSelf();
    }
}
