/*
 * Runs the team strategy board scene, which has a board list and a detail view that slides between
 * boards. ShowList fetches the boards and notification limits, wraps each board in a row Param
 * kept in _allList, and hides both detail panels. Selecting a row or paging calls ShowDetail,
 * which fills the hidden panel, slides it in and swaps it with the visible one. The edit button
 * checks a JSON cache of body drafts and offers to resume one; otherwise it opens the menu window,
 * whose actions edit the title or body, notify the team or delete the board. Create, delete and
 * leaving the detail view each reload the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Service;
using Obtero.Models.Data;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

public class TeamStrategyBoardScene : SceneRoot
{
    /// <summary>
    /// 表示モード
    /// </summary>
    private enum Mode
    {
        /// <summary>
        /// list表示
        /// </summary>
        List,
        /// <summary>
        /// detail表示
        /// </summary>
        Detail,
    }

    [SerializeField]
    private UIAtlas _atlas;

    [SerializeField]
    private ListContainer _listContainer;

    [SerializeField]
    protected NumberImage _haveNum;

    [SerializeField]
    private NumberImage _maxNum;

    [SerializeField]
    private GameObject _listPanel;

    [SerializeField]
    private Button _createButton;

    [SerializeField]
    private Button _aboutBoardButton;

    [SerializeField]
    private GameObject _detailPanel;

    [SerializeField]
    private TeamStrategyBoardDetail _detail;

    [SerializeField]
    private TeamStrategyBoardDetail _tempDetail;

    [SerializeField]
    private Button _prevButton;

    [SerializeField]
    private Button _nextButton;

    [SerializeField]
    private NumberImage _currentCountNum;

    [SerializeField]
    private NumberImage _maxCountNum;

    /// <summary>
    /// Board cap: the create button is enabled only while the list holds fewer boards than this.
    /// </summary>
    private readonly int _boardMaxNum = 5;
    /// <summary>
    /// Rebuilt on every ShowList. Each row Param is also the object the detail panel edits, so
    /// title and body updates reach these entries.
    /// </summary>
    private List<TeamStrategyListItem.Param> _allList = new List<TeamStrategyListItem.Param>();

    /// <summary>
    /// Decides what Back does: Detail returns to the list, and List leaves the scene.
    /// </summary>
    private Mode _currentMode;
    /// <summary>
    /// Null when the team has no facilitator; compared with the current user to choose which
    /// controls to show.
    /// </summary>
    private long? _facilitatorUserId;

    /// <summary>
    /// Notification limits from the last list load or team notice, passed to the menu window. The
    /// remaining count is max minus used; for example, 3 and 1 give 2.
    /// </summary>
    private int _maxNotificationCount;
    private int _remainNotificationCount;
    private DateTime _nextAvailableAt;

    private Param _param = null;
    /// <summary>
    /// Loaded anew on each edit click and shared by the draft callbacks, which save it after
    /// changes.
    /// </summary>
    private CacheDatas _cacheDatas;
    /// <summary>
    /// 編集中本文のキャッシュ管理
    /// </summary>
    private JsonCacheManager<CacheDatas> _cacheManager = new JsonCacheManager<CacheDatas>("team_strategy_board_cache");

    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file filled the list's row prefab and wired these buttons, each detail's edit button too, to the scene.
        _listContainer.SetListItemPrefab(Resources.Load<TeamStrategyListItem>("TeamStrategyListItem"));
        // Buttons and handler names pair up by position. Both detail panels' edit buttons share
        // one handler, which acts on whichever panel is _detail after the last swap.
        GameObject[] buttons = { _createButton.gameObject, _aboutBoardButton.gameObject, _prevButton.gameObject, _nextButton.gameObject, _detail.editButton, _tempDetail.editButton };
        string[] handlers = { "OnCreateBoardClick", "OnAboutBoardClick", "OnPrevButtonClick", "OnNextButtonClick", "OnEditButtonClick", "OnEditButtonClick" };
        WireTaps(buttons, handlers);
    }

    // ヘッダータイプの取得処理
    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    // ヘッダー文字列の取得処理
    public override string GetHeader()
    {
        return Localization.instance.Get("header_team_strategy_board");
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override void InitAsync(Action onComplete)
    {
        // Scene init finishes only after the list request returns. The error path also calls
        // onComplete, before it shows the error.
        ShowList(() =>
        {
            base.InitAsync(onComplete);
        });
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        if (sceneParam != null)
        {
            // The as cast yields null for any other parameter type, and Back treats that the same
            // as having no parameter.
            _param = sceneParam as Param;
        }
        else
        {
            _param = null;
        }
    }

    private void ShowList(Action onComplete = null)
    {
        _currentMode = Mode.List;
        var service = TeamStrategyServiceGenerated.New();
        service.StrategyBoardDetail((facilitatorUserId, strategyList, nextAvailableAt, maxCount, currentCount)=>
        {
            _maxNum.number = _boardMaxNum;
            _haveNum.number = strategyList.Count;

            _maxNotificationCount = maxCount;
            _nextAvailableAt = nextAvailableAt;
            _remainNotificationCount = maxCount - currentCount;

            _allList.Clear();
            for (int i = 0; i < strategyList.Count; i++)
            {
                // The row index i is what OnSelect receives back and what ShowDetail uses to look
                // up _allList.
                var args = new TeamStrategyListItem.Param(i, strategyList[i], OnSelect);
                _allList.Add(args);
            }

            _listContainer.Set<TeamStrategyListItem, TeamStrategyListItem.Param>(_allList);

            _facilitatorUserId = facilitatorUserId;

            // Facilitators see the create button and others see the about button; the two are
            // never shown together.
            var isFacilitator = facilitatorUserId != null && facilitatorUserId.Value == MyUserData.Instance.id && facilitatorUserId != null;
            _createButton.gameObject.SetActive(isFacilitator);
            _aboutBoardButton.gameObject.SetActive(!isFacilitator);

            _createButton.gameObject.SetActive(facilitatorUserId != null && facilitatorUserId == MyUserData.Instance.id && facilitatorUserId != null);
            // For example, 4 boards against the cap of 5 enable create, and 5 boards disable it.
            _createButton.IsEnabled = _haveNum.number < _maxNum.number;
            _listPanel.SetActive(true);
            _detailPanel.SetActive(false);

            // Both panels are hidden at their start position, so the next ShowDetail finds no
            // active panel and only slides one in.
            _detail.Reset();
            _tempDetail.Reset();

            if (onComplete != null)
            {
                onComplete();
            }
        }, (metadata) =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    private void OnSelect(object obj)
    {
        // Row Params carry an int index, so the boxed object unboxes to the selected row.
        int index = (int)obj;
        ShowDetail(0, index, SlideObject.SlideDirection.Left);
    }

    /// <summary>
    /// A moveOffset of -1 or 1 pages away from index, and 0 opens index itself. The new board is
    /// set up on _tempDetail, the hidden panel.
    /// </summary>
    private void ShowDetail(int moveOffset, int index, SlideObject.SlideDirection direction)
    {
        _currentMode = Mode.Detail;

        SetDetailFooterParam(index + moveOffset);

        _listPanel.SetActive(false);
        _detailPanel.SetActive(true);

        // 切り替え準備
        SlideObject.Ready(direction);

        // 裏で出してるパネル初期化
        _tempDetail.Reset();
        _tempDetail.gameObject.SetActive(true);

        SetupDetail(index + moveOffset); // データ反映

        // 表に出てるパネルを退場させる
        var hasDetail = _detail.gameObject.activeSelf;
        // Only an active panel is slid out; after ShowList both panels are reset, so the first
        // detail opens without a slide-out.
        if (hasDetail)
        {
            _detail.slideObject.SlideOut();
        }

        // 裏に出てるパネルを出現させて入れ替え
        _tempDetail.slideObject.SlideIn(() =>
        {
            // After the swap, _detail is the visible panel again and _tempDetail the hidden one;
            // the prev, next and edit handlers rely on this.
            Swap(ref _detail, ref _tempDetail);
        });
    }

    private void SetupDetail(int index)
    {
        var data = _allList[index];
        _tempDetail.Setup(index, data, _facilitatorUserId);
    }

    private void Swap(ref TeamStrategyBoardDetail a, ref TeamStrategyBoardDetail b)
    {
        TeamStrategyBoardDetail t = a;
        a = b;
        b = t;
    }

    private void SetDetailFooterParam(int index)
    {
        // The shown count is 1-based. For example, 3 boards at index 2 show 3 of 3, with prev
        // enabled and next disabled.
        _currentCountNum.SetNumber(index + 1);
        _maxCountNum.SetNumber(_haveNum.number);

        _prevButton.IsEnabled = index > 0;
        _nextButton.IsEnabled = index < _haveNum.number - 1;
    }

    private void OnPrevButtonClick()
    {
        // Pages relative to the visible panel's index; the footer disables prev at the first
        // board.
        ShowDetail(-1, _detail.index, SlideObject.SlideDirection.Right);
    }

    private void OnNextButtonClick()
    {
        ShowDetail(1, _detail.index, SlideObject.SlideDirection.Left);
    }

    /// <summary>
    /// 編集ボタン押下
    /// </summary>
    private void OnEditButtonClick()
    {
        StartCoroutine(CoOnClickEditButton());
    }

    /// <summary>
    /// Runs as a coroutine so it can wait, one frame at a time, for the answer to the resume
    /// dialog.
    /// </summary>
    private IEnumerator CoOnClickEditButton()
    {
        var waitFrame = true;
        var shouldResume = false;

        var hasCache = false;
        CacheDatas.Data cacheData = null;
        if (_cacheManager.TryLoad(out _cacheDatas)) // 有効期限が切れていたら読めないので、ここから先は残っているキャッシュは全て有効
        {
            // A match needs both the board id and the team id, and an entry with empty text does
            // not count as a draft.
            cacheData = _cacheDatas.datas.Find(x => x.id == _detail.strategyBoard.id && x.teamId == _detail.strategyBoard.teamId);
            hasCache = cacheData != null && !string.IsNullOrEmpty(cacheData.text);

            // Pruning keeps only entries for the current user's team and for boards still in the
            // list. The result is written to disk only when a draft callback saves.
            _cacheDatas.datas.RemoveAll(x => x.teamId != MyUserData.Instance.teamId); // 別のチームのキャッシュはいらない
            _cacheDatas.datas.RemoveAll(x => _allList.FindIndex(y => x.id == y.strategyBoard.id) == -1); // サーバ上にないキャッシュはいらない
        }
        else
        {
            _cacheDatas = new CacheDatas();
        }

        // The dialog's No removes the draft and falls through to the menu; Yes resumes editing the
        // cached text.
        if (hasCache) // 前回の続行確認を取る
        {
            Singleton<SystemMessageManager>.Instance.OpenDialog(
                 Localization.instance.Get("team_strategy_resume_from_cache_title"),
                 Localization.instance.Get("team_strategy_resume_from_cache_body"),
                 SystemMessageManager.DialogButtonType.No, () =>
                 {
                     _cacheDatas.datas.Remove(cacheData);
                     waitFrame = false;
                     shouldResume = false;
                 }, SeId.Button, SystemMessageManager.DialogButtonType.Yes, () =>
                 {
                     waitFrame = false;
                     shouldResume = true;
                 }, SeId.Button);

            while (waitFrame)
            {
                yield return null;
            }
        }

        // Looked up again because No may have removed the entry. A missing entry is created with
        // empty text, so the callbacks always have one to write to.
        cacheData = _cacheDatas.datas.Find(x => x.id == _detail.strategyBoard.id && x.teamId == _detail.strategyBoard.teamId);
        if (cacheData == null)
        {
            cacheData = new CacheDatas.Data(_detail.strategyBoard.id, _detail.strategyBoard.teamId);
            _cacheDatas.datas.Add(cacheData);
        }

        if (shouldResume) // 続行する場合は本文修正に
        {
            // A resumed edit starts from the cached text. Each change saves the cache only when
            // the text differs, and ending the edit removes the entry and saves.
            _detail.EditContent(cacheData.text,
                () =>
                {
                    if (cacheData.text != _detail.input.value)
                    {
                        cacheData.text = _detail.input.value;
                        _cacheManager.TrySave(_cacheDatas);
                    }
                }, 
                () =>
                {
                    _cacheDatas.datas.Remove(cacheData);
                    _cacheManager.TrySave(_cacheDatas);
                });
        }
        else // メニュー表示
        {
            // Without a resumed draft the menu opens. Its body edit starts from the server body
            // but drafts into the same cache entry.
            TeamStrategyBoradMenuWindow.Open(_maxNotificationCount, _remainNotificationCount, _nextAvailableAt,
                onEditTitle: () => _detail.EditTitle(_atlas),
                onEditContent: () => _detail.EditContent(_detail.strategyBoard.body,
                    () =>
                    {
                        if (cacheData.text != _detail.input.value)
                        {
                            cacheData.text = _detail.input.value;
                            _cacheManager.TrySave(_cacheDatas);
                        }
                    },
                    () =>
                    {
                        _cacheDatas.datas.Remove(cacheData);
                        _cacheManager.TrySave(_cacheDatas);
                    }
                ),
                onNoticeTeam: NoticeTeam,
                onDelete: DeleteBoard
            );
        }
    }

    private void NoticeTeam()
    {
        // The value 70 goes both into the notice text and into the window's limit.
        var limitText = string.Format(Localization.instance.Get("syllable_edit_strategy_title_notice"), 70);
        var cancelButtonParams = new Button.ButtonParams("btn_sub_brown_txt_cancel", null, SeId.Cancel, false, _atlas, null);
        var okButtonParams = new Button.ButtonParams("btn_brown_txt_push", null, SeId.OK, false, _atlas, null);
        var isSuccess = false;
        UserInputLimitMultilineWindow.Open(Localization.instance.Get("syllable_strategy_notify_title"), string.Empty, 
            70, limitText, false, cancelButtonParams, okButtonParams, (text) =>
        {
            var service = TeamStrategyServiceGenerated.New();
            // On success the notification counts used by the next menu opening are refreshed, then
            // the window closes. The success dialog appears on close only when the notice was
            // sent.
            service.StrategyBoardNotify(text, (nextAvailableAt, maxCount, currentCount) =>
            {
                _maxNotificationCount = maxCount;
                _nextAvailableAt = nextAvailableAt;
                _remainNotificationCount = maxCount - currentCount;

                isSuccess = true;

                UserInputLimitMultilineWindow.CloseWindow();
            }, Singleton<SystemMessageManager>.Instance.HandleError);
        }, () =>
        {
            if (isSuccess)
            {
                DialogWindow.Open(Localization.instance.Get("syllable_strategy_notify_title"), Localization.instance.Get("syllable_strategy_notify_success"), null, null,
                        null, false, null);
            }
        }, SpriteNameUtil.ColorType.Default);
    }

    private void DeleteBoard()
    {
        DialogWindow.Open(Localization.instance.Get("team_strategy_delete_confirm_title"),
                        Localization.instance.Get("team_strategy_delete_confirm_body"),
                        new Button.ButtonParams(Button.CommonButtonSpriteName.Cancel, OnDeleteBoardCancel, SeId.Cancel, false),
                        new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, OnDeleteBoardOk, SeId.OK, false));
    }

    /// <summary>
    /// キャンセル押下時処理
    /// </summary>
    private void OnDeleteBoardCancel()
    {
        // Cancelling the delete runs the edit button flow again, so the draft check and the menu
        // reappear.
        OnEditButtonClick();
    }

    /// <summary>
    /// OK押下時処理
    /// </summary>
    private void OnDeleteBoardOk()
    {
        var service = TeamStrategyServiceGenerated.New();
        service.StrategyBoardDelete(_detail.strategyBoard.id, () =>
        {
            // The reload returns to the list view with both detail panels hidden.
            ShowList();
        }, (metadata) =>
        {
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    private void OnCreateBoardClick()
    {
        Debug.Log("OnCreateBoardClick");

        var service = TeamStrategyServiceGenerated.New();
        service.StrategyBoardCreate((strategyBoard) =>
        {
            // The list reload picks up the new board and rechecks the cap.
            ShowList();
        }, (metadata) =>
        {
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    private void OnAboutBoardClick()
    {
        Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutTeamStrategy, true);
    }

    public override void Format()
    {
        base.Format();
        // Drops the rows when the scene is recycled; ShowList rebuilds them.
        _allList.Clear();
    }

    public override void OnGlobalNaviBack()
    {
        Back();
    }

    private void Back()
    {
        if (_currentMode == Mode.Detail) // 詳細画面の場合は一覧に戻す
        {
            ShowList();
        }
        else if (_param != null && _param.gameData != null)
        {
            CommonScene.BackToPlayGameScene(_param.gameData);
        }
        else
        {
            Singleton<SceneManager>.Instance.BackScene();
        }
    }

    /// <summary>
    /// Optional scene parameter; a non-null gameData makes Back return to the play-game scene.
    /// </summary>
    public class Param
    {
        public Param(GameData gameData)
        {
            this.gameData = gameData;
        }

        public GameData gameData { get; set; }
    }

    /// <summary>
    /// 編集中本文のキャッシュ用data
    /// </summary>
    [Serializable]
    public class CacheDatas : IExportable
    {
        /// <summary>
        /// All drafts are kept in one list, which the cache manager saves as a whole under its
        /// fixed key.
        /// </summary>
        public List<Data> datas = new List<Data>();

        /// <summary>
        /// キャッシュの格納用のdata
        /// </summary>
        [Serializable]
        public class Data
        {
            /// <summary>
            /// The board id and team id together identify a draft; text holds the body as last
            /// typed.
            /// </summary>
            public readonly int id;
            public readonly int teamId;
            public string text = string.Empty;

            public Data(int id, int teamId)
            {
                this.id = id;
                this.teamId = teamId;
            }
        }
    }
}
