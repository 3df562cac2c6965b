/*
 * Shows a real-time correction message on a background that grows with the text but never falls
 * below 148. The text is centred vertically on the background, raised by a small offset.
 */
using UnityEngine;

/// <summary>
/// リアルタイム補正のListItem
/// </summary>
public class TimelineListItemPartsRealCondition : TimelineListItemPartsBase
{
    private const int OFFSET_HEIGHT = 97;
    private const int MIN_HEIGHT = 148;
    private const int OFFSET_Y = 9;

    #region Serialize
    [SerializeField]
    private UILabel _text;

    [SerializeField]
    private UISprite _backgroundSprite;
    #endregion

    #region Override
    public override int GetHeight()
    {
        return (int)transform.localPosition.y + _backgroundSprite.height;
    }

    public override void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param)
    {
        base.SetParam(listItem, param);

        var actionParam = param.actionParam as TimelineListItem.RealConditionActionParam;
        _text.text = "[000000]" + actionParam.message + "[-]";

        //背景Spriteの高さ調整
        _backgroundSprite.height = Mathf.Max(MIN_HEIGHT, _text.height + OFFSET_HEIGHT);

        //テキストの位置のYはbackgroundの高さを2で割った値にオフセットを足した値をセットする
        var pos = _text.transform.localPosition;
        pos.y = _backgroundSprite.height / 2 + OFFSET_Y;
        _text.transform.localPosition = pos;
    }
    #endregion
}
