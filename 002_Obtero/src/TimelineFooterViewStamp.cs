/*
 * Builds the timeline's stamp footer, with a tab for stamps to members and a tab for stamps to
 * enemies, each shown through a TimelineGridPager. Awake sizes the three pagers and sends picks to
 * the parent footer. Initialize works out which tabs exist from the serialized roots and pagers,
 * fills their stamp lists from master data sorted by id, and picks the normal or the small enemy
 * grid by stamp count. SlideIn draws the current tab; the tab toggles only take effect after that
 * first draw ends. A tapped stamp's id goes out through SendMessageWithValue.
 */
using System.Collections.Generic;
using Obtero.Service;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Common;

public class TimelineFooterViewStamp : TimelineFooterViewBase
{
    public enum Mode
    {
        ToMember,
        ToEnemy,
    }

    [SerializeField]
    private TimelineGridPager _gridPagerToMember;
    [SerializeField]
    private TimelineGridPager _gridPagerToEnemy;
    [SerializeField]
    private TimelineGridPager _gridPagerToEnemySmall;

    [SerializeField]
    private GameObject _toMemberRoot;

    [SerializeField]
    private GameObject _toEnemyRoot;

    /// <summary>
    /// Enemy stamp count above which the small enemy grid replaces the normal one. With 4, five or
    /// more stamps use the small grid.
    /// </summary>
    private readonly int _enemyLayoutChangeNum = 4;

    /// <summary>
    /// The enemy pager picked in Initialize and read by UpdateMode, so Initialize must run with the
    /// enemy tab in use before the enemy mode is drawn.
    /// </summary>
    private TimelineGridPager _currentGridPagerToEnemy;

    /// <summary>
    /// The tab UpdateMode draws. Initialize moves it off a tab that lacks its root or pager.
    /// </summary>
    private Mode _mode = Mode.ToMember;


    /// <summary>
    /// SetStampList clears and refills these same list instances, and the pagers are handed them in
    /// UpdateMode.
    /// </summary>
    private List<TimelineGridItemBase.GridItemParam> _memberStampList = new List<TimelineGridItemBase.GridItemParam>();
    private List<TimelineGridItemBase.GridItemParam> _enemyStampList = new List<TimelineGridItemBase.GridItemParam>();

    // Setupされているかどうか
    private bool _isSetuped = false;

    // 味方タブ使用されているかどうか
    private bool _useToMember = false;

    // 敵タブ使用されているかどうか
    private bool _useToEnemy = false;

    public override void Awake()
    {
        base.Awake();
        // The pagers show four stamps a page, eight in the small enemy grid and the member's, as the scene file filled them.
        TimelineGridItemStamp stamp = Resources.Load<TimelineGridItemStamp>("TimelineGridItemStamp");
        _gridPagerToMember.Held(8, stamp); _gridPagerToEnemy.Held(4, stamp); _gridPagerToEnemySmall.Held(8, stamp);
        // A picked stamp goes to the footer's submit, as the scene file wired it.
        objectReceiverMessage = GetComponentInParent<GameTimelineFotter>().gameObject; callFunction = "OnSubmitStamp";
    }

    #region public メソッド

    public override void Initialize()
    {
        base.Initialize();

        // A tab counts as used only when both its root and its pager are assigned. UpdateMode
        // checks this flag before it touches the root.
        _useToMember = _toMemberRoot != null && _gridPagerToMember != null;

        if (_useToMember == true)
        {
            this.SetStampList(StampLargeData.StampType.MyTeam, ref _memberStampList);
        }
        else
        {
            // いまの_mode値を採用してしまうので、他の使用可能タブを開きなおす
            if (_mode == Mode.ToMember)
            {
                _mode = Mode.ToEnemy;
            }
        }

        _useToEnemy = _toEnemyRoot != null && _gridPagerToEnemy != null;

        if (_useToEnemy == true)
        {
            // The enemy tab lists stamps of type All, while the member tab uses MyTeam.
            this.SetStampList(StampLargeData.StampType.All, ref _enemyStampList);

            bool changeSmallGrid = false;

            // Example: with 6 stamps, 6 > 4, so the small grid is chosen and the normal one
            // hidden. With exactly 4 stamps the normal grid stays.
            if (_enemyStampList.Count > _enemyLayoutChangeNum)
            {
                _currentGridPagerToEnemy = _gridPagerToEnemySmall;
                changeSmallGrid = true;
            }
            else
            {
                _currentGridPagerToEnemy = _gridPagerToEnemy;
            }

            // Only the chosen enemy grid stays active, so the two grids never show together.
            _gridPagerToEnemySmall.gameObject.SetActive(changeSmallGrid);
            _gridPagerToEnemy.gameObject.SetActive(!changeSmallGrid);
        }
        else
        {
            // いまの_mode値を採用してしまうので、他の使用可能タブを開きなおす
            if (_mode == Mode.ToEnemy)
            {
                _mode = Mode.ToMember;
            }
        }
    }

    /// <summary>
    /// Rebuilds stampList from the master data of the given type in ascending id order, one param
    /// per stamp, each wired to OnClickItem. When there is no master data the list is left empty.
    /// </summary>
    private void SetStampList(StampLargeData.StampType type, ref List<TimelineGridItemBase.GridItemParam> stampList)
    {
        List<StampLargeData> list = MasterDataManager.GetStampData(type);
        stampList.Clear();
        if (list != null)
        {
            // ソート
            list.Sort((StampLargeData a, StampLargeData b) =>
            {
                // The subtraction comparer puts the smaller id first.
                return a.id - b.id;
            });

            for (int i = 0; i < list.Count; i++)
            {
                StampLargeData stampData = list[i];
                TimelineGridItemStamp.TimelineGridItemStampParam param = new TimelineGridItemStamp.TimelineGridItemStampParam(stampData.id, this.OnClickItem);
                stampList.Add(param);
            }
        }
    }

    /// <summary>
    /// 初期スライドイン
    /// </summary>
    public override void SlideIn(SetupCallback callback)
    {
        // _isSetuped turns true only when the current tab's pager has finished its first content
        // update. Tab toggles that fire before then return early.
        this.UpdateMode(() =>
        {
            _isSetuped = true;
            base.SlideIn(callback);
        });
    }

    /// <summary>
    /// Only a toggle turning on changes the mode. The off event from the other toggle does nothing.
    /// </summary>
    private void OnSelectTab1(bool value)
    {
        if (_isSetuped == false)
        {
            return;
        }

        if (value)
        {
            _mode = Mode.ToMember;
            this.UpdateMode(() => { });
        }
    }

    private void OnSelectTab2(bool value)
    {
        if (_isSetuped == false)
        {
            return;
        }

        if (value)
        {
            _mode = Mode.ToEnemy;
            this.UpdateMode(() => { });
        }
    }

    /// <summary>
    /// Shows only the root of the current mode and sets up that mode's pager with its list. The
    /// callback runs once the pager's content update ends.
    /// </summary>
    private void UpdateMode(System.Action callback)
    {
        if (_useToEnemy == true)
        {
            _toEnemyRoot.SetActive(_mode == Mode.ToEnemy);
        }

        if (_useToMember == true)
        {
            _toMemberRoot.SetActive(_mode == Mode.ToMember);
        }

        switch (_mode)
        {
            case Mode.ToMember:
                _gridPagerToMember.Setup(callback, _memberStampList);
                break;
            case Mode.ToEnemy:
                _currentGridPagerToEnemy.Setup(callback, _enemyStampList);
                break;
        }
    }

    public void OnClickItem(TimelineGridItemBase item)
    {
        // The cast expects the pager's items to be TimelineGridItemStamp. The id comes from the
        // param the item was last set up with.
        TimelineGridItemStamp stampItem = (TimelineGridItemStamp)item;
        int stampID = stampItem.stampParam.id;
        SendMessageWithValue(stampID);
    }
    #endregion
}
