/*
 * Shows a footer panel of stamps and sends the chosen stamp's id to the footer. Initialize builds
 * two id-sorted stamp lists from master data, one for the member tab and one for the enemy tab.
 * SlideIn sets up the pager for the current mode, then marks the view ready and runs the base
 * slide-in. Tab handlers switch the mode only after that first setup. Item clicks go back through
 * OnClickItem.
 */
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class DTFViewStamp : DTFooterViewBase
{
    public enum Mode
    {
        ToMember,
        ToEnemy,
    }

    [SerializeField] TimelineGridPager _gridPagerToMember;
    [SerializeField] TimelineGridPager _gridPagerToEnemy;
    [SerializeField] TimelineGridPager _gridPagerToEnemySmall;

    /// <summary>
    /// Starts as ToMember, the enum's first value, until the second tab is selected.
    /// </summary>
    Mode _mode;

    /// <summary>
    /// Set only inside SlideIn's completion callback, so tab events before then do nothing.
    /// </summary>
    bool isSetuped;

    /// <summary>
    /// With 4 or fewer enemy stamps the large pager is used, and with 5 or more the small one.
    /// </summary>
    readonly int _enemyLayoutChangeNum = 4;

    List<TimelineGridItemBase.GridItemParam> _memberStampList = new List<TimelineGridItemBase.GridItemParam>();
    List<TimelineGridItemBase.GridItemParam> _enemyStampList = new List<TimelineGridItemBase.GridItemParam>();

    public override void Awake()
    {
        base.Awake();
        // The pagers show four stamps a page, eight in the small enemy grid and the member's, as the scene file filled them.
        TimelineGridItemStamp stamp = Resources.Load<TimelineGridItemStamp>("TimelineGridItemStamp");
        _gridPagerToMember.Held(8, stamp); _gridPagerToEnemy.Held(4, stamp); _gridPagerToEnemySmall.Held(8, stamp);
    }

    public override void Initialize(DTFooter dtFooter)
    {
        base.Initialize(dtFooter);
        SetStampList(StampLargeData.StampType.MyTeam, ref _memberStampList);
        SetStampList(StampLargeData.StampType.All, ref _enemyStampList);
    }

    /// <summary>
    /// Clears and refills the list in place. Null master data leaves it empty. Entries are sorted
    /// by ascending id, so ids 3, 1 become 1, 3. Each param wires OnClickItem as its click handler.
    /// </summary>
    void SetStampList(StampLargeData.StampType type, ref List<TimelineGridItemBase.GridItemParam> stampList)
    {
        List<StampLargeData> stampLargeDatas = MasterDataManager.GetStampData(type);
        stampList.Clear();
        if (stampLargeDatas != null)
        {
            stampLargeDatas.Sort((StampLargeData a, StampLargeData b) =>
            {
                return a.id - b.id;
            });

            for (int i = 0; i < stampLargeDatas.Count; ++i)
            {
                StampLargeData stampLargeData = stampLargeDatas[i];
                TimelineGridItemStamp.TimelineGridItemStampParam param = new TimelineGridItemStamp.TimelineGridItemStampParam(stampLargeData.id, OnClickItem);
                stampList.Add(param);
            }
        }
    }

    public override void SlideIn(DTFooterViewSetupCallback callback)
    {
        // The pager is set up before the base slide-in runs, because the slide-in only happens
        // when the pager invokes the callback.
        UpdateMode(() =>
        {
            isSetuped = true;
            base.SlideIn(callback);
        });
    }

    public void OnClickItem(TimelineGridItemBase item)
    {
        // The cast relies on every item coming from the stamp params built in SetStampList.
        TimelineGridItemStamp stamp = (TimelineGridItemStamp)item;
        int stampId = stamp.stampParam.id;
        _dtFooter.DTSubmit(Const.GameActionType.Stamp, stampId, string.Empty);
    }

    void OnSelectTab1(bool value)
    {
        if (!isSetuped)
        {
            return;
        }

        // A false value, such as a tab being deselected, changes nothing.
        if (value == true)
        {
            _mode = Mode.ToMember;
            UpdateMode(() => { });
        }
    }

    void OnSelectTab2(bool value)
    {
        if (!isSetuped)
        {
            return;
        }

        if (value == true)
        {
            _mode = Mode.ToEnemy;
            UpdateMode(() => { });
        }
    }

    void UpdateMode(System.Action callback)
    {
        // Exactly one pager is active. For example, 6 enemy stamps in ToEnemy mode activate only
        // the small pager, and the switch below sets up that same pager.
        _gridPagerToEnemy.gameObject.SetActive(_mode == Mode.ToEnemy && _enemyStampList.Count <= _enemyLayoutChangeNum);
        _gridPagerToEnemySmall.gameObject.SetActive(_mode == Mode.ToEnemy && _enemyStampList.Count > _enemyLayoutChangeNum);
        _gridPagerToMember.gameObject.SetActive(_mode == Mode.ToMember);

        switch (_mode)
        {
            case Mode.ToMember:
                _gridPagerToMember.Setup(callback, _memberStampList, true);
                break;
            case Mode.ToEnemy:
                if (_enemyStampList.Count > _enemyLayoutChangeNum)
                {
                    _gridPagerToEnemySmall.Setup(callback, _enemyStampList, true);
                }
                else
                {
                    _gridPagerToEnemy.Setup(callback, _enemyStampList, true);
                }
                break;
        }
    }
}
