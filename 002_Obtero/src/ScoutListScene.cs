/*
 * Lists the scouts the team currently holds, with tabs to filter by position and a footer to pick
 * the sort order. InitAsync fetches the list and the remaining scout count before the base init
 * completes. StartScene then sorts, filters and builds the rows, and each later tab, sort or
 * cancel rebuilds them through SetList. Each row can open a profile dialog, or ask to cancel the
 * scout: the service call, a result dialog and, on close, a refetch of the list follow.
 * _scoutList, _position and _currentSort are the state that SetList reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio.Util;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// スカウト一覧のシーン
/// </summary>
public class ScoutListScene : SceneRoot
{
    /// <summary> リストコンテナ </summary>
    [SerializeField]
    private ListContainer _listContainer;
    /// <summary> タブコントローラー </summary>
    [SerializeField]
    protected TabController _tabController = null;

    /// <summary>
    /// Shows the remaining scouts against the fixed limit and is written only by ShowScoutNum.
    /// </summary>
    [SerializeField]
    private UILabel _scoutNumLabel;
    /// <summary> 現在並び替え条件 </summary>
    private SortUtil.SortInfo _currentSort;
    /// <summary> デフォルトの並び替え </summary>
    private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(SortType.Date, SortOrder.Descending);
    /// <summary> 使用する並び替え </summary>
    private readonly SortType[] _sortTypes =
    {
        SortType.PlayerRank,
        SortType.Date
    };
    /// <summary> ポジション </summary>
    private FieldingPositionType _position;
    /// <summary> 現在のタブ番号 </summary>
    private int _currentTabIndex = 0;
    /// <summary> スカウト一覧データ </summary>
    private List<TeamScoutedUserAppealData> _scoutList;

    /// <summary> BGM </summary>
    public override BgmId bgmId
    {
        get
        {
            return BgmId.Common;
        }
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }
    public override string GetHeader()
    {
        return Localization.instance.Get("header_scout_list");
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // _currentSort starts from the default; SortSouctList still reads _defaultSort separately
        // for tie-breaks.
        _currentSort = _defaultSort.Clone();
        // The scene file filled the list's row prefab.
        _listContainer.SetListItemPrefab(Resources.Load<ScoutAppealListItem>("ScoutAppealListItem"));
        // as the scene file wired
        WireTaps("OnTapBack");
    }

    public override void Init()
    {
        base.Init();
        // Opens on the first tab; index 0 is the all-positions tab in OnSelectTab.
        _tabController.ChangeTabView(0, true);
    }

    public override void InitAsync(System.Action onComplete)
    {
        // The base InitAsync, and so onComplete, runs only after the list request succeeds; on an
        // error only HandleError runs.
        GetList(() => base.InitAsync(onComplete));
    }

    /// <summary>
    /// シーンが開始された時に呼ばれる
    /// 遷移演出直後に1度だけ呼ばれる
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();
        // The slide direction is reset to Left before the first build so the entry animation does
        // not keep a direction left over from elsewhere.
        SlideObject.slideDirection = SlideObject.SlideDirection.Left;
        // isSlide true makes CoSetList play the row slide-in for the scene's entry instead of the
        // scroll reset.
        SetList(true);
    }

    public override void Format()
    {
        //ListContainerを外部から触ってるから、SceneRootのタイミングで削除
        _listContainer.Clear();
        // The container is cleared here, before the base Format runs.
        base.Format();
    }

    /// <summary>
    /// 一覧情報の取得
    /// </summary>
    /// <param name="callback"></param>
    private void GetList(System.Action callback = null)
    {
        ScoutServiceGenerated.New()
            .ScoutListInfo((userAppealList, scoutRemainCount) =>
            {
                //一覧リストの設定
                _scoutList = userAppealList;
				// The label is updated from the same response as the list, so count and rows
				// match.
				ShowScoutNum(scoutRemainCount);

                if (callback != null)
                {
                    callback();
                }
            },
            metadata =>
            {
				// On error the shared message handler takes over and callback is not invoked.
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
            }
        );
    }

    /// <summary>
    /// 一覧リストの生成
    /// </summary>
    /// <param name="isSlide"></param>
    private void SetList(bool isSlide = false)
    {
        // Null means no list has been fetched yet and shows the empty state; an empty list goes on
        // and simply produces no rows.
        if (_scoutList == null)
        {
            _listContainer.NoItemRootSetActive(true);
            return;
        }

        //リストのソート
        SortSouctList();

        //一覧
        var paramList = new List<ListItemParam>();
        // _scoutList has just been sorted in place, before filtering, so later tab switches also
        // see the sorted order; old rows are cleared before the new params are built.
        if (0 < _listContainer.items.Count)
        {
            _listContainer.Clear();
        }
        _listContainer.NoItemRootSetActive(false);
        foreach (var scout in _scoutList)
        {
            //ポジションによるフィルター
            if (_position == FieldingPositionType.None || _position == scout.player.fieldingPositionType)
            {
                // Position None keeps every scout; otherwise only scouts whose player position
                // matches are kept, e.g. the Pitcher tab keeps pitchers only.
                var param = new ScoutAppealListItem.Param(scout, 
                    ScoutAppealListItem.Param.ExecuteType.Cancel, 
                    OnDetail, 
                    OnCancel
                );
                paramList.Add(param);
            }
        }

        // Rows are filled in a coroutine so the container is set at the end of the frame rather
        // than immediately.
        StartCoroutine(CoSetList(paramList, isSlide));
    }

    /// <summary>
    /// 一覧リストの生成
    /// </summary>
    private IEnumerator CoSetList(List<ListItemParam> paramList,bool isSlide)
    {
        // Defers the fill to the end of the current frame.
        yield return new WaitForEndOfFrame();

        _listContainer.Set<ScoutAppealListItem>(paramList);

        if (isSlide)
        {
            // Slide path: the rows animate in and the scroll reset below is skipped.
            _listContainer.StartSlide(10, true);
            yield break;
        }

        // Without a slide the list is scrolled to the top and laid out again instead.
        StartCoroutine(CoRepositionList());
    }

    /// <summary>
    /// 一覧リストの再配置
    /// </summary>
    private IEnumerator CoRepositionList()
    {
        _listContainer.SetScrollValue(Vector2.zero);
        // The scroll is reset first and the layout is recomputed after the frame ends.
        yield return new WaitForEndOfFrame();
        _listContainer.Reposition(false, true, 0);
    }

	/// <summary>
	/// 残数の表示
	/// </summary>
	/// <param name="scoutRemainCount"></param>
	private void ShowScoutNum( int scoutRemainCount )
	{
		// スカウト上限
		const int scoutLimit = 10;

		// For example, 3 remaining shows "3/10"; the limit is the constant 10, not a value from
		// the server.
		_scoutNumLabel.text = string.Format("{0}/{1}", scoutRemainCount, scoutLimit.ToString());
	}

    /// <summary>
    /// タブ選択
    /// </summary>
    /// <param name="tabIndex"></param>
    protected virtual void OnSelectTab(int tabIndex)
    {
        // Starts from the current filter, so an index outside 0 to 2 leaves it unchanged and
        // returns early below.
        var position = _position;
        if (tabIndex == 0)
        {
            position = FieldingPositionType.None;
        }
        else if (tabIndex == 1)
        {
            position = FieldingPositionType.Pitcher;
        }
        else if (tabIndex == 2)
        {
            position = FieldingPositionType.Fielder;
        }

        // Reselecting the tab whose filter is already active does nothing: no rebuild and no
        // slide.
        if (position == _position)
            return;

        _position = position;
        // Moving to a higher tab index slides left and to a lower one slides right; going from tab
        // 0 to tab 2 gives Left.
        SlideObject.slideDirection = tabIndex > _currentTabIndex ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
        _currentTabIndex = tabIndex;
        SetList(true);
    }

    /// <summary>
    /// 詳細を表示
    /// </summary>
    /// <param name="userAppeal"></param>
    private void OnDetail(UserAppealBoardDetailData userAppeal)
    {
        SceneManager scene = Beltelio.Singleton<SceneManager>.Instance;
        var userId = userAppeal.player.id;
        // Passes the row player's id to the profile dialog setting.
        scene.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0L, userId), false);
    }

    /// <summary>
    /// 選択解除
    /// </summary>
    private void OnCancel(UserAppealBoardDetailData userAppeal)
    {
        // SetList builds every row from a TeamScoutedUserAppealData, so the cast recovers the
        // teamScoutId that CancelScout needs.
        TeamScoutedUserAppealData scout = (TeamScoutedUserAppealData)userAppeal;
        PopupCancelConfirmWindow(scout);
    }

    /// <summary>
    /// キャンセルの確認画面を表示
    /// </summary>
    /// <param name="scout"></param>
    private void PopupCancelConfirmWindow(TeamScoutedUserAppealData scout)
    {
        string title = Localization.instance.Get("scout_list_cancel_confirm_title");
        // The player's name is inserted into the localized message template.
        string message = string.Format(Localization.instance.Get("scout_list_cancel_confirm_message"), scout.player.name);
        // Only the yes button carries an action, CancelScout; the cancel button's action is null.
        DialogWindow.Open(
            title,
            message,
            new Button.ButtonParams("btn_txt_cancel", null, SeId.Cancel),
            new Button.ButtonParams("btn_txt_yes", () => CancelScout(scout), SeId.OK),
            null,
            true
        );
    }

    /// <summary>
    /// キャンセル結果画面を表示
    /// </summary>
    /// <param name="scout"></param>
    private void PopupCancelResultWindow(TeamScoutedUserAppealData scout)
    {
        string title = Localization.instance.Get("scout_list_cancel_result_title");
        string message = Localization.instance.Get("scout_list_cancel_result_message");
        DialogWindow.Open(
            title,
            message,
            new Button.ButtonParams("btn_txt_close", () => 
            {
                // Closing the result dialog refetches the list so the cancelled scout is gone,
                // then rebuilds it with a left slide.
                GetList(() =>
                {
                    SlideObject.slideDirection = SlideObject.SlideDirection.Left;
                    SetList(true);
                });
            }, SeId.Button),
            null,
            null,
            true
        );
    }

    /// <summary>
    /// スカウトのキャンセル
    /// </summary>
    /// <param name="scout"></param>
    private void CancelScout(TeamScoutedUserAppealData scout)
    {
        // Cancels by teamScoutId; on success the counter shows the new remaining count before the
        // result dialog opens.
        ScoutServiceGenerated.New()
            .ScoutCancel(scout.teamScoutId, (scoutRemainCount) =>
            {
                ShowScoutNum(scoutRemainCount);
                PopupCancelResultWindow(scout);
            },
            metadata =>
            {
				Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
            }
        );
    }

    /// <summary>
    /// 戻るタップ
    /// </summary>
    private void OnTapBack()
    {
        SceneManager scene = Beltelio.Singleton<SceneManager>.Instance;
        scene.BackScene();
    }

    /// <summary>
    /// 並び替え選択
    /// </summary>
    /// <param name="sortInfo"></param>
    private void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        // Copies the footer's choice into _currentSort, then rebuilds the list with the new order.
        _currentSort.Set(sortInfo);
        SlideObject.slideDirection = SlideObject.SlideDirection.Left;
        SetList(true);
    }

    /// <summary>
    /// 戻るタップ
    /// </summary>
    private void OnTabBack()
    {
        SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
        sceneManager.BackScene();
    }

    /// <summary>
    /// プレイヤーリストのソート
    /// </summary>
    private void SortSouctList()
    {
        // Both comparers are resolved once, outside the comparison lambda.
        var currentDelegate = GetSortDelegate(_currentSort.type);
        var defaultDelegate = GetSortDelegate(_defaultSort.type);

        var currentOrder = _currentSort.order;
        var defaultOrder = _defaultSort.order;

        // List.Sort is not stable, so entries still equal after both comparers may come out in any
        // order.
        _scoutList.Sort((a, b) =>
        {
            // Ties under the chosen sort fall back to the default of date, descending; e.g. two
            // players of rank 5 are then ordered by createdAt.
            int result = currentDelegate(a, b, currentOrder);
            if (result == 0)
            {
                result = defaultDelegate(a, b, defaultOrder);
            }
            return result;
        });
    }

    /// <summary> 各ソートタイプに応じたデリゲートを返す </summary>
    private SortDelegate GetSortDelegate(SortType type)
    {
        switch (type)
        {
            case SortType.PlayerRank:
                return SortPlayerRank;
            case SortType.Date:
                return SortCreatedAt;
            default:
                // Unlisted types compare as equal, which leaves the order to the default comparer.
                return SortDummy;
        }
    }

    /// <summary>
    /// 選手レベルでソート
    /// </summary>
    private int SortPlayerRank(TeamScoutedUserAppealData a, TeamScoutedUserAppealData b, SortOrder order)
    {
        return SortUtil.CompareInt(a.player.rank, b.player.rank, order);
    }

    /// <summary>
    /// 作成日時でソート
    /// </summary>
    private int SortCreatedAt(TeamScoutedUserAppealData a, TeamScoutedUserAppealData b, SortOrder order)
    {
        return SortUtil.CompareDate(a.createdAt, b.createdAt, order);
    }

    /// <summary>
    /// ダミーのソート
    /// </summary>
    private int SortDummy(TeamScoutedUserAppealData a, TeamScoutedUserAppealData b, SortOrder order)
    {
        return 0;
    }

    /// <summary>
    /// グローバルナビで使用するナビゲーションタイプ
    /// </summary>
    /// <returns></returns>
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }
    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    /// <summary>
    /// グローバルナビの戻るボタンをタップ
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        SceneManager sceneManager = Beltelio.Singleton<SceneManager>.Instance;
        // Both this navi back button and OnTapBack go back one scene through the SceneManager.
        sceneManager.BackScene();
    }

    protected override FooterParam GetFooterParam()
    {
        // The footer gets the two sort types in _sortTypes, OnSelectSort as its handler and
        // _currentSort as the shown selection.
        return new FooterParam(CommonScene.FooterType.High, false, new CommonFooter.SortParam(_sortTypes, OnSelectSort, _currentSort));
    }

    /// <summary> ソートデリゲート </summary>
    private delegate int SortDelegate(TeamScoutedUserAppealData a, TeamScoutedUserAppealData b, SortOrder order);
}
