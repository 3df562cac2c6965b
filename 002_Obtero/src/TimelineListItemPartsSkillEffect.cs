/*
 * Timeline item for a skill's own effect animation. Its height is the serialized _height, and
 * PlayAddAnimation seeks an attached SeekAnimation to the given time, returning false when none is
 * attached.
 */
using UnityEngine;

/// <summary>
/// 独演の個別演出アニメーションのアイテム
/// </summary>
public class TimelineListItemPartsSkillEffect : TimelineListItemPartsBase
{
    [SerializeField]
    private int _height = 176;

    private SeekAnimation _seekAnimation;

    #region Override
    public override int GetHeight()
    {
        return _height;
    }

    public override void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param)
    {
        _seekAnimation = GetComponent<SeekAnimation>();
        base.SetParam(listItem, param);
    }

    public override bool PlayAddAnimation(float time)
    {
        return _seekAnimation != null ? _seekAnimation.Seek(time) : false;
    }

    #endregion
}
