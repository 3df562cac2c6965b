/*
 * Shows the transferable teams of the chosen league three at a time and lets the player page
 * through them, search, or pick one. TryChangeScene runs the first search and slides here only
 * when it finds teams, leaving the league id and list in TeamState for Init to copy. _lastIndex
 * marks the next team to show; when it reaches the end, another 30-team page is fetched while the
 * last page was full, otherwise the view wraps to the start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero.Service;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;

public class LeagueChangeSelectTeamScene : LeagueChangeSceneBase
{
    [SerializeField] private ListContainer _listContainer;
    [SerializeField] private UILabel _selectedLeague;

    /// <summary>
    /// Server page size; a page with exactly this many teams means more may follow.
    /// </summary>
    const int TEAM_LIST_NUM_PER_PAGE = 30;

    private TeamService _service;
    private TeamState _state;

    /// <summary>
    /// Rows shown per view.
    /// </summary>
    private readonly int _maxDisplayListNum = 3;

    private List<TeamLargeData> _teamDataList = new List<TeamLargeData>();

    /// <summary>
    /// Index in _teamDataList of the next team to show.
    /// </summary>
    private int _lastIndex;

    /// <summary>
    /// Last page number merged into _teamDataList.
    /// </summary>
    private int _tailPage = 1;
    private bool _hasNextPage = true;

    public override void Awake()
    {
        base.Awake();
        // The scene file gave the list its item prefab and wired the change and search buttons.
        _listContainer.SetListItemPrefab(Resources.Load<TeamSelectListItem>("TeamSelectListItem"));
        WireTaps("OnTapChangeTeamButton", "OnTapSearchTeamButton");
    }

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader() {
		return Localization.instance.Get("header_league_change");
	}

    /// <summary>
    /// Static so the league and sync scenes can call it: it searches page 1 with no name, block or
    /// prefecture filter and changes scene only on a non-empty result.
    /// </summary>
    public static void TryChangeScene(LeagueChangeSceneBase scene, int leagueId)
    {
        var service = TeamServiceGenerated.New();

        TeamSearchData searchData = new TeamSearchData();

        searchData.kana = string.Empty;
        searchData.leagueId = leagueId;
        searchData.blockId = null;
        searchData.prefecture = null;
        searchData.isTransferable = true;

        service.SearchTeamName(1, searchData.kana, searchData.prefecture,
                               searchData.leagueId, searchData.blockId,
                               searchData.GetSortColumnValue(), searchData.GetSortOrderValue(), searchData.isTransferable, 
                               delegate(List<TeamLargeData> teamDatas)
        {
            // No transferable teams: a dialog opens and the caller stays where it is.
            if(teamDatas.Count <= 0) {
                DialogWindow.Open(Localization.instance.Get("league_change_select_team_error_title"),
                                  Localization.instance.Get("league_change_select_team_error_message"),
                                  new Button.ButtonParams("btn_txt_close"));
            }
            else {
                // State is filled before the slide because Init reads selectedLeagueId and
                // leagueChangeTeamList from it.
                TeamState state = service.GetState();
                state.selectedLeagueId = leagueId;
                state.leagueChangeTeamList = teamDatas;

                scene.SlideToScene<LeagueChangeSelectTeamScene>(SlideObject.SlideDirection.Left);
            }

        }, delegate(Metadata metadata)
        {
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    public override void InitAsync(System.Action onComplete)
    {
        // false makes the first rows appear without their own slide, as the scene itself slides
        // in.
        StartCoroutine(CoUpDateList(false));
        base.InitAsync(onComplete);
    }

    private void SearchTeam(int page)
    {
        TeamSearchData searchData = new TeamSearchData();

        // Same criteria as TryChangeScene, with the league taken from state.
        searchData.leagueId = _state.selectedLeagueId;
        searchData.blockId = null;
        searchData.prefecture = null;
        searchData.kana = string.Empty;
        searchData.isTransferable = true;

        _service.SearchTeamName(page, searchData.kana, searchData.prefecture,
                                searchData.leagueId, searchData.blockId,
                                searchData.GetSortColumnValue(), searchData.GetSortOrderValue(), searchData.isTransferable,
                                OnSuccessTeamSearch, delegate(Metadata metadata) {
            Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        });
    }

    private void OnSuccessTeamSearch(List<TeamLargeData> teamDatas)
    {
        Debug.Log("TeamDataCount:" + teamDatas.Count);
        // A full page of 30 keeps paging on and moves _tailPage to the page just loaded; a shorter
        // page ends paging.
        _hasNextPage = teamDatas.Count == TEAM_LIST_NUM_PER_PAGE;

        if (_hasNextPage)
        {
            _tailPage++;
        }

        // New teams go after the old ones, and _lastIndex already points at the first of them, so
        // the view continues with them.
        _teamDataList.AddRange(teamDatas);

        StartCoroutine(CoUpDateList());
    }

	public override void Init() {
        base.Init();

        _listContainer.Clear();
        _teamDataList.Clear();

        _service = TeamServiceGenerated.New();
        _state = _service.GetState();

        _selectedLeague.text = MasterDataManager.GetLeagueData(_state.selectedLeagueId).name;

        _teamDataList.AddRange(_state.leagueChangeTeamList);

        _tailPage = Mathf.CeilToInt(_teamDataList.Count / TEAM_LIST_NUM_PER_PAGE);
        // For example 30 copied teams give _tailPage 1 and _hasNextPage true, so the next fetch
        // asks for page 2.
        _hasNextPage = _teamDataList.Count % TEAM_LIST_NUM_PER_PAGE == 0;

        // The first view starts at the first team.
        _lastIndex = 0;
	}

    public override void StartScene()
    {
        base.StartScene();
        LeagueChangeScene.instance.PlayCharacterMessage(Localization.instance.Get("league_change_school_select_serif"));
    }

    public override void Format()
	{
        base.Format();
	}

    private void UpDateList()
    {

    }

    private IEnumerator CoUpDateList(bool isSlideIn = true)
    {
        // The view is cleared and one frame passes before new rows are added.
        _listContainer.Clear();

        yield return 0;

        // Adds up to three rows from _lastIndex, stopping at the end of the list.
        for (int i = 0; i < _maxDisplayListNum; i++) ///リスト更新
        {
            if(_lastIndex >= _teamDataList.Count)
                break;

            _listContainer.Add<TeamSelectListItem>(new ListItemParam(_teamDataList[_lastIndex], OnTapTeamList));

            _lastIndex++;
        }

        if (isSlideIn)
        {
            _listContainer.StartSlide(SlideObject.SlideDirection.Left);
        }
        else
        {
            // Without a slide the rows are repositioned while the scroll position is kept.
            _listContainer.Reposition(updateEvacuation: true, isResetScrollView: false);          
        }
    }

    private void OnTapTeamList(object obj) 
    {
        var param = new LeagueChangeConfirmScene.SceneParam();

        // isFromSearchResult is left unset here, unlike in the search result scene.
        param.selectedTeam = obj as TeamLargeData;
        param.leagueId = _state.selectedLeagueId;
        SlideToScene<LeagueChangeConfirmScene>(SlideObject.SlideDirection.Left, param);
    }

    /// <summary>
    /// E.g. with 7 teams and no more pages, after the first view of 0-2 taps show 3-5, then 6, then
    /// wrap to 0-2; when more pages exist the next one is fetched and OnSuccessTeamSearch shows its
    /// first rows.
    /// </summary>
    private void OnTapChangeTeamButton() 
    {
        //次のスクールを表示する
        if (_lastIndex >= _teamDataList.Count)
        {
            if (_hasNextPage)
            {
                SearchTeam(_tailPage + 1);
            }
            else
            {
                // Wraps back to the first team.
                _lastIndex = 0;
                StartCoroutine(CoUpDateList());
            }
        }
        else 
        {
            StartCoroutine(CoUpDateList());
        }
    }

    private void OnTapSearchTeamButton()
    {
        SlideToScene<LeagueChangeSearchTeamScene>(SlideObject.SlideDirection.Left);
    }

    protected override void OnTapBackButton()
    {
        // Goes back by sliding right to the league select scene.
        SlideToScene<LeagueChangeSelectLeagueScene>(SlideObject.SlideDirection.Right);
    }
}
