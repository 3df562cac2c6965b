/*
 * Lists team scout invitations fetched page by page from ScoutService, sorted by team name or by
 * date through the footer's sort control. UpdateList requests _page with the current sort. On page
 * 1 it rebuilds the row parameters; on later pages it appends them, skipping ids already shown.
 * Dragging to the bottom raises _page, while a sort change or a closed accept/reject result popup
 * resets it to 1. Each row's buttons call back here to open the team, open the message scene, or
 * confirm and then call the accept or reject API. Init must run before InitAsync, since the first
 * UpdateList uses the lists Init creates.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Util;
using UnityEngine;

public class ScoutInviteListScene : SceneRoot
{
    [SerializeField]
    private ListContainer _listContainer;

    /// <summary>
    /// One-based page number of the last page requested; a failed request for a later page steps it
    /// back.
    /// </summary>
    private int _page;
    /// <summary>
    /// Set to true when a page comes back empty; OnDragFinished then stops requesting further
    /// pages.
    /// </summary>
    private bool _isLastPage;
    /// <summary>
    /// The default order is by date, descending; Awake starts _currentSort from a clone of it.
    /// </summary>
    private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(SortType.Date, SortOrder.Descending);
    private SortUtil.SortInfo _currentSort;
    /// <summary>
    /// Ids already turned into rows, kept alongside _paramList so repeated scouts are added only
    /// once.
    /// </summary>
    private List<long> _scoutIdList;
    private List<ListItemParam> _paramList;

    /// <summary>
    /// ソートタイプ 表示順
    /// </summary>
    private readonly SortType[] _sortTypes = new SortType[]
    {
        SortType.SchoolName,
        SortType.Date
    };

    public override BgmId bgmId { get { return BgmId.Common; } }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        _currentSort = _defaultSort.Clone();
        // The scene file filled the list's row prefab.
        _listContainer.SetListItemPrefab(Resources.Load<ScoutInviteListItem>("ScoutInviteListItem"));
    }

    public override void Init()
    {
        base.Init();
        _scoutIdList = new List<long>();
        _paramList = new List<ListItemParam>();
        // Drag-end events from the list drive paging through OnDragFinished.
        _listContainer.onDragFinished += OnDragFinished;

        // Paging starts at 1, so the first UpdateList takes the rebuild branch.
        _page = 1;
    }

    public override void InitAsync(Action onComplete)
    {
        // base.InitAsync is called only from UpdateList's success callback, after the first page
        // has been placed in the list.
        UpdateList(() =>
        {
            base.InitAsync(onComplete);
        });
    }

    /// <summary>
    /// ヘッダータイトルを取得する。
    /// </summary>
    public override string GetHeader()
    {
        return Localization.instance.Get("header_scout_invite");
    }

    /// <summary>
    /// ヘッダータイプを取得する
    /// </summary>
    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    /// <summary>
    /// リストを更新する
    /// </summary>
    private void UpdateList(Action onComplete = null)
    {
        // TeamName is the starting value and also the result for any sort type not handled below.
        // The footer's SchoolName choice maps to the API's TeamName sort.
        var obteroApiSort = ScoutService.ScoutUserAppealScoutListInfoSort.TeamName;
        switch (_currentSort.type)
        {
            case SortType.SchoolName:
                obteroApiSort = ScoutService.ScoutUserAppealScoutListInfoSort.TeamName;
                break;
            case SortType.Date:
                obteroApiSort = ScoutService.ScoutUserAppealScoutListInfoSort.Date;
                break;
            default:
                break;
        }
        ScoutService.New().ScoutUserAppealScoutListInfo(_page, _currentSort.order, obteroApiSort, (scoutList) =>
        {
            // 非同期で取得しているので、すでにシーン変更されている場合はreturn
            if (this == null)
            {
                return;
            }

            // An empty page marks the end. For example, if pages 1 and 2 hold scouts and page 3 is
            // empty, _isLastPage turns true after page 3 and drags stop requesting.
            _isLastPage = (scoutList.Count == 0);

            // Page 1 covers the first load, a sort change, and the reload after accept or reject,
            // so both lists start empty; later pages add to what is already there.
            if (_page == 1)
            {
                _scoutIdList.Clear();
                _paramList.Clear();
            }

            // スカウトのリストを作成
            foreach (var scout in scoutList)
            {
                // A scout id already present is skipped, so a record returned on two pages appears
                // in only one row.
                if (_scoutIdList.Contains(scout.id))
                {
                    continue;
                }

                _scoutIdList.Add(scout.id);

                // パラメータに突っ込む
                var item = new ScoutInviteListItem.Param(scout, OnListDetail, OnListReject, OnListTransfer, OnListMessageDetail);
                _paramList.Add(item);
            }

            // The container always receives the whole accumulated list. Page 1 calls StartSlide,
            // later pages call Reposition.
            _listContainer.Set<ScoutInviteListItem>(_paramList);
            if (_page <= 1)
            {
                _listContainer.StartSlide();
            }
            else
            {
                _listContainer.Reposition();
            }

            if (onComplete != null)
            {
                onComplete();
            }
        },
        (metadata) =>
        {
            if (this == null)
            {
                return;
            }

            // Rolling back a later page means the next drag to the bottom asks for the same page
            // again; page 1 is never decremented.
            if (_page > 1)
            {
                _page--;
            }
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    /// <summary>
    /// スカウトを受ける
    /// </summary>
    private void ScoutAccept(TeamScoutDetailData scout)
    {
        // The list is reloaded from page 1 only once the result popup has been closed.
        ScoutService.New().ScoutAccept(scout.id, (team) =>
        {
            PopupAcceptResultWindow(scout);
        }, (metadata) =>
        {
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    /// <summary>
    /// スカウトを断る
    /// </summary>
    private void ScoutReject(TeamScoutDetailData scout)
    {
        ScoutService.New().ScoutReject(scout.id, () =>
        {
            PopupRejectResultWindow(scout);
        }, (metadata) =>
        {
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    /// <summary>
    /// チーム詳細を開く
    /// </summary>
    private void ShowTeam(TeamScoutDetailData scout)
    {
        var profileState = ProfileService.New().GetState();
        // The team screen is opened through the profile state using the scout's teamId.
        profileState.ChangeSceneToTeamTop(scout.teamId);
    }

    /// <summary>
    /// スカウト受け入れ確認ウィンドウ
    /// </summary>
    private void PopupAcceptConfirmWindow(TeamScoutDetailData scout)
    {
        var fmt = Localization.instance.Get("scout_invite_accept_confirm_title");
        var title = fmt;

        var format = Localization.instance.Get("scout_invite_accept_confirm_message");
        var message = string.Format(format, scout.team.fullName);

        // Cancel has no action beyond its sound; only the yes button calls the accept API.
        var cancelButton = new Button.ButtonParams("btn_txt_cancel", null, SeId.Cancel);
        var decideButton = new Button.ButtonParams("btn_txt_yes", () =>
        {
            ScoutAccept(scout);
        });

        DialogWindow.Open(title, message, cancelButton, decideButton, null, true);
    }

    /// <summary>
    /// スカウト受け入れの結果を表示するポップアップ
    /// </summary>
    private void PopupAcceptResultWindow(TeamScoutDetailData scout)
    {
        var title = Localization.instance.Get("scout_invite_accept_result_title");
        var format = Localization.instance.Get("scout_invite_accept_result_message");
        var message = string.Format(format, scout.team.fullName);

        DialogWindow.Open(title, message, null, null, () =>
        {
            _page = 1; // 結果が変わってるはずなので先頭から取り直し
            UpdateList();
        });
    }

    /// <summary>
    /// スカウト断りの確認を求めるポップアップ
    /// </summary>
    private void PopupRejectConfirmWindow(TeamScoutDetailData scout)
    {
        var format = Localization.instance.Get("scout_invite_reject_confirm_title");
        var title = format;

        format = Localization.instance.Get("scout_invite_reject_confirm_message");
        var message = string.Format(format, scout.team.fullName);

        var cancelButton = new Button.ButtonParams("btn_txt_cancel", null, SeId.Cancel);
        // Same confirm pattern as accepting: only the yes button sends the reject request.
        var decideButton = new Button.ButtonParams("btn_txt_yes", () =>
        {
            ScoutReject(scout);
        });

        DialogWindow.Open(title, message, cancelButton, decideButton, null, true);
    }

    /// <summary>
    /// スカウト断りの結果を伝えるポップアップ
    /// </summary>
    private void PopupRejectResultWindow(TeamScoutDetailData scout)
    {
        var title = Localization.instance.Get("scout_invite_reject_result_title");
        var message = Localization.instance.Get("scout_invite_reject_result_message");

        DialogWindow.Open(title, message, null, null, () =>
        {
            _page = 1; // 結果が変わってるはずなので先頭から取り直し
            UpdateList();
        });
    }

    // **************************************************
    // onClickイベント
    // **************************************************

    /// <summary>
    /// スクロールが完了した時の処理
    /// </summary>
    /// <param name="verticalScrollValue">スクロールの垂直方向の値</param>
    /// <param name="horizontalScrollValue">スクロールの水平方向の値</param>
    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
        // Drags that end during a scene change are ignored, so no page request starts for a scene
        // that is leaving.
        if (SceneManager.Instance.isChanging) { return; }

        // A vertical value of 1 or more is taken as reaching the bottom. Each such drag asks for
        // the next page, unless an empty page has already been seen.
        if (verticalScrollValue >= 1 && !_isLastPage)
        {
            _page++;
            UpdateList();
        }
    }

    /// <summary>
    /// ソートが選ばれた時の処理
    /// </summary>
    /// <param name="sortInfo">ソート内容</param>
    private void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        // The sort is updated in place, the page returns to 1 and the container is cleared, so
        // UpdateList rebuilds from scratch in the new order.
        _currentSort.Set(sortInfo);
        _page = 1;
        _listContainer.Clear();
        UpdateList();
    }

    /// <summary>
    /// 一覧内タップ（詳しく見る）
    /// </summary>
    private void OnListDetail(TeamScoutDetailData scout)
    {
        ShowTeam(scout);
    }

    /// <summary>
    /// 一覧内タップ（辞退）
    /// </summary>
    private void OnListReject(TeamScoutDetailData scout)
    {
        PopupRejectConfirmWindow(scout);
    }

    /// <summary>
    /// 一覧内タップ（チーム参加）
    /// </summary>
    private void OnListTransfer(TeamScoutDetailData scout)
    {
        PopupAcceptConfirmWindow(scout);
    }

    /// <summary>
    /// 一覧内タップ（対決文を見る）
    /// </summary>
    private void OnListMessageDetail(TeamScoutDetailData scout)
    {
        // The scout record is passed as the scene parameter, which ScoutInviteMessageScene reads
        // in InitWithParam.
        SceneManager.Instance.ChangeScene<ScoutInviteMessageScene>(scout);
    }

    /// <summary>
    /// ナビゲーションエリアのタイプを取得
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    /// <summary>
    /// ナビゲーションのタブを取得する。
    /// </summary>
    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    /// <summary>
    /// 画面左上の戻るボタンタップ時のハンドル
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }

    protected override FooterParam GetFooterParam()
    {
        // The footer's sort control offers _sortTypes in order (SchoolName, then Date), reports
        // choices to OnSelectSort and starts from _currentSort.
        return new FooterParam(
                CommonScene.FooterType.High,
                true,
                new CommonFooter.SortParam(_sortTypes, OnSelectSort, _currentSort)
               );
    }

}
