/*
 * Shows the paged results of a team search held in the team service state and lets the player pick
 * one team for the league change. Init reads the criteria and first page that the search scene
 * stored in state.searchData, fills the header labels and the list, and subscribes to the list's
 * drag event; Format unsubscribes and clears, so the two must stay paired. Dragging to the bottom
 * fetches the next 30-team page and appends it to the results, while the sort footer either
 * re-queries page 1 or sorts in memory. Tapping a row hands the team to the confirm scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

public class LeagueChangeSearchTeamResultScene : LeagueChangeSceneBase {

    [SerializeField] private ListContainer _teamList;
    [SerializeField] private UILabel _teamName;
    [SerializeField] private UILabel _selectedLeague;
    [SerializeField] private UILabel _blockName;

    /// <summary>
    /// Last page number already merged into _searchData.result; NextPage asks for _tailPage + 1.
    /// </summary>
    private int _tailPage = 1;
    /// <summary>
    /// True while the last page received was full, meaning the server may hold more rows.
    /// </summary>
    private bool _hasNextPage = true;

    private TeamSearchData _searchData;

    private System.Action _onInitAsyncComplete;

    public override BgmId bgmId { get { return BgmId.Common; } }

    public override void Awake()
    {
        base.Awake();
        // as the scene file filled
        _teamList.SetListItemPrefab(Resources.Load<SearchTeamResultListItem>("SearchTeamResultListItem"));
    }

    public override CommonScene.HeaderType GetHeaderType() {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader() {
        return Localization.instance.Get("header_team_search_result");
    }

	public override void Init() {
        base.Init();

        _selectedLeague.text = MasterDataManager.GetLeagueData(TeamServiceGenerated.New().GetState().selectedLeagueId).name;

        _searchData = TeamServiceGenerated.New().GetState().searchData;

        // An empty name filter and a missing block both show the same fixed placeholder text
        // instead of a blank label.
        if (string.IsNullOrEmpty(_searchData.kana))
        {
            _teamName.text = "無指定";
        }
        else
        {
            _teamName.text = _searchData.kana;
        }

        if (_searchData.blockId != null)
        {
            _blockName.text = MasterDataManager.GetBlockData((int)_searchData.blockId).name;
        }
        else
        {
            _blockName.text = "無指定";
        }

        _tailPage = 1;
        // Pages hold 30 teams: a full first page of 30 means another may exist, while 12 rows
        // means the search is complete and NextPage does nothing.
        _hasNextPage = _searchData.result.Count == 30;

        // Subscribed here and removed in Format; without the removal each re-entry would add
        // another handler and fetch each page more than once.
        _teamList.onDragFinished += OnDragFinished;
        _teamList.Set<SearchTeamResultListItem>(GetListParams(), true);
	}

    public override void InitAsync(System.Action onComplete)
    {
        StartCoroutine(CoInitAsync(onComplete));
    }

    IEnumerator CoInitAsync(System.Action onComplete)
    {
        // The scroll is reset and the coroutine waits for the end of the frame so the list is laid
        // out before its slide-in starts, and only then is onComplete passed on to the base.
        _teamList.SetScrollValue(Vector2.zero);

        yield return new WaitForEndOfFrame();

        _teamList.StartSlide(SlideObject.SlideDirection.Left);

        base.InitAsync(onComplete);
    }

    public override void Format()
    {
        base.Format();
        _teamList.onDragFinished -= OnDragFinished;
        _teamList.Clear();
    }

    private void OnExecute(object obj) 
    {
        var state = TeamServiceGenerated.New().GetState();

        // isFromSearchResult tells the confirm scene the team came from this result list; the team
        // select scene leaves it unset.
        var param = new LeagueChangeConfirmScene.SceneParam();
        param.selectedTeam = (obj as TeamLargeData);
        param.leagueId = state.selectedLeagueId;
        param.isFromSearchResult = true;

        Singleton<SceneManager>.Instance.RemoveLastHistory();
        Singleton<SceneManager>.Instance.ChangeScene<LeagueChangeConfirmScene>(param, false);
    }
    
    void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        // The new sort is stored first because SearchTeamName reads its column and order from
        // _searchData.
        _searchData.currentSort.Set(sortInfo);

        // When more pages exist the loaded rows are only part of the set, so page 1 is fetched
        // again in the new order and replaces the loaded rows.
        if (_hasNextPage) // *ページ以上を取っている場合はAPI通信を行う
        {
            SearchTeamName(1, delegate (List<TeamLargeData> teams)
            {
                _tailPage = 1;
                _searchData.result = new List<TeamLargeData>(teams);
                RefreshList();
            });
        }
        else // 一度で収まっている場合はローカルでソート
        {
            // All rows fit in one page, so an in-memory sort gives the full ordering without a
            // request.
            TeamLargeData.Sort(_searchData.result, _searchData.currentSort, _searchData.defaultSort);
            RefreshList();
        }
    }
    
    /// <summary>
    /// リストを再設定
    /// </summary>
    private void RefreshList()
    {
        _teamList.Set<SearchTeamResultListItem>(GetListParams(), false);
        _teamList.SetScrollValue(Vector2.zero);

        // Reposition waits until the end of the frame so the table lays out the rows Set just
        // created.
        StartCoroutine(Reposition());
    }

    private IEnumerator Reposition()
    {
        yield return new WaitForEndOfFrame();
        _teamList.table.Reposition();
    }

    private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue)
    {
        // Drags that end during a scene change are ignored so no page request starts while
        // leaving.
        if (Singleton<SceneManager>.Instance.isChanging) {
            return;
        }

        // A vertical value of 1 means the list is scrolled to its bottom.
        if(verticalScrollValue >= 1.0f)
        {
            NextPage();
        }
    }

    private void NextPage()
    {
        if (!_hasNextPage)
        {
            return;
        }

        SearchTeamName(_tailPage + 1, delegate(List<TeamLargeData> teams)
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // reply that arrives after the scene is gone is dropped.
            if(this == null) {
                return;
            }

            if (this.isDestroiedObject || !_teamList.IsUndestroiedNeedObjects())
            {
                return;
            }

            // Only a non-empty page advances _tailPage; its rows are appended and the whole list
            // is set again.
            if (teams.Count > 0)
            {
                _tailPage++;

                _searchData.result.AddRange(teams);
                _teamList.Set<SearchTeamResultListItem>(GetListParams(), false);
                _teamList.Reposition();
            }
            else {
                return;
            }

            // For example a 30-row page keeps paging on, while a 17-row page ends it.
            _hasNextPage = teams.Count == 30;
        });
    }
    
    /// <summary>
    /// チーム名検索
    /// </summary>
    private void SearchTeamName(int page, TeamServiceGenerated.OnSuccessSearchTeamName onSuccess)
    {
        // Sort values come from _searchData on every call, so a fetch after a sort change uses the
        // new order.
        int sortColumn = _searchData.GetSortColumnValue();
        int sortOrder = _searchData.GetSortOrderValue();

        TeamServiceGenerated.New().SearchTeamName(page, _searchData.kana, _searchData.prefecture, _searchData.leagueId, _searchData.blockId,
                                                  sortColumn, sortOrder, _searchData.isTransferable, onSuccess, delegate(Metadata meta)
        {
            Singleton<SystemMessageManager>.Instance.HandleError(meta);
        });
    }

    private List<ListItemParam> GetListParams()
    {
        // Builds one row parameter per loaded team, each calling OnExecute on tap; an empty result
        // gives an empty list.
        int start = 0;
        int end = _searchData.result.Count;

        var items = new List<ListItemParam>();

        for (int i = start; i < end; i++)
        {
            var parama = new ListItemParam(_searchData.result[i], OnExecute, null);
            items.Add(parama);
        }

        return items;
    }

    protected override void OnTapBackButton()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		// The footer's sort control lists Const.teamSortTypes, starts on the current sort and
		// reports picks to OnSelectSort.
		return new SceneRoot.FooterParam(CommonScene.FooterType.High, true, new CommonFooter.SortParam(Const.teamSortTypes, OnSelectSort, _searchData.currentSort));
	}
}
