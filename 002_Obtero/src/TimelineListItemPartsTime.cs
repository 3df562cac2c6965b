/*
 * Shows how long ago a timeline entry happened and keeps that text current. SetParam hands the
 * entry's time to a count-up component added at runtime. Each frame, Update asks that component
 * whether a minute-level refresh is due before rewriting the label. UpdateTime formats the label
 * and saves the span back to the component.
 */
using UnityEngine;

/// <summary>
/// 時間表示のListItem
/// </summary>
public class TimelineListItemPartsTime : TimelineListItemPartsBase
{
    #region Serialize
    /// <summary>
    /// 時間ラベル
    /// </summary>
    [SerializeField]
    private UILabel _time;
    #endregion

    private CountUpTimeObjectBase _CountUpObject;
    
    public override void Awake()
    {
        SetObject();
        base.Awake();
    }

    private void SetObject()
    {
        // SetObject runs from both Awake and SetParam so the component exists whichever runs
        // first, and it is added only once.
        if (_CountUpObject == null)
        {
            _CountUpObject = gameObject.AddComponent<CountUpTimeObjectBase>();
        }
    }

    #region Override
    public override int GetHeight()
    {
        return (int)transform.localPosition.y + _time.height / 2;
    }

    public override void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param)
    {
        base.SetParam(listItem, param);
        SetObject();
        _CountUpObject.SetTime(param.dateTime);
        UpdateTime(_CountUpObject.GetNowTimeSpan());
    }

    public void UpdateTime(System.TimeSpan span)
    {
        _time.text = Beltelio.Util.DateTimeUtil.ParseToGapString(span);
        _CountUpObject.SaveTimeSpan(span);
    }

    void Update()
    {
        System.TimeSpan nowTimeSpan = _CountUpObject.GetNowTimeSpan();

        // 分単位で更新が必要なら表示を更新
        if (_CountUpObject.IsUpdateByMinutes(nowTimeSpan))
        {
            UpdateTime(nowTimeSpan);
        }
    }
    #endregion
}
