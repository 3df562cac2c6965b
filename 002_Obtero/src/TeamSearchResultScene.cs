/*
 * Lists the teams found by a search stored in team state, shows the search terms, and loads more
 * pages as the list is dragged to its end. Init reads the shared search data, treats its results
 * as page 1, and assumes more may follow when that page holds exactly 30 teams. A drag to the
 * bottom asks for the next page and appends it. A sort change either reloads page 1 from the
 * server while pages remain or sorts the loaded teams locally once all are loaded. Format detaches
 * the drag handler and clears the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Beltelio;

public class TeamSearchResultScene : SceneRoot
{
	[SerializeField]
	private UILabel _teamName;

	[SerializeField]
	private UILabel _leagueName;

	[SerializeField]
	private UILabel _prefectureName;

	[SerializeField]
	private ListContainer _teamList;
	
	private TeamSearchData _searchData;
	private System.Action _onInitAsyncComplete;
	/// <summary>
	/// Highest page appended so far; results hold pages 1 through this page.
	/// </summary>
	private int _tailPage = 1;
	/// <summary>
	/// Cleared once a page returns fewer than 30 teams, which stops further page requests.
	/// </summary>
	private bool _hasNextPage = true;

//-----------------------------------------------------------------
// Initial
//-----------------------------------------------------------------
	public override BgmId bgmId {
		get {
			return BgmId.Common;
		}
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file filled the list's row prefab.
		_teamList.SetListItemPrefab(Resources.Load<TeamSearchResultTeamItem>("TeamSearchResultTeamItem"));
		// as the scene file wired
		WireTaps("OnBackButtonClick");
	}

//-----------------------------------------------------------------
// NAVIGATION BOTTOM
//-----------------------------------------------------------------
	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}
	
	public override string GetHeader ()
	{
		return Localization.instance.Get("header_team_search_result");
	}


//-----------------------------------------------------------------
// INITIAL
//-----------------------------------------------------------------
	public override void Init ()
	{
		base.Init ();

		var teamState = TeamServiceGenerated.New().GetState();
		
		_searchData = teamState.searchData;
		// An empty kana shows the same fixed placeholder used when no prefecture is chosen.
		if (string.IsNullOrEmpty(_searchData.kana)) {
			_teamName.text = "無指定";
		} else {
			_teamName.text = _searchData.kana;
		}

		// Requires leagueId to be set, since .Value throws when it is null.
		_leagueName.text = MasterDataManager.GetLeagueData (_searchData.leagueId.Value).name;

		if (_searchData.prefecture != null) {
			_prefectureName.text = MasterDataManager.GetPrefecture ((int)_searchData.prefecture).name;
		} else {
			_prefectureName.text = "無指定";
		}

		_tailPage = 1;
		// 30 is the page size: 30 results means another page may exist, while 29 means everything
		// is loaded.
		_hasNextPage = _searchData.result.Count == 30;

		// Added on each Init and removed in Format, so the handler is attached only once while the
		// scene is active.
		_teamList.onDragFinished += OnDragFinished;
		
		_teamList.Set<TeamSearchResultTeamItem>(GetListParams(), true);
	}

	public override void InitAsync (System.Action onComplete)
	{
		StartCoroutine(CoInitAsync(onComplete));
	}

	private IEnumerator CoInitAsync(System.Action onComplete)
	{
		_teamList.SetScrollValue (Vector2.zero);
		// The scroll is reset first, then the slide starts at the end of the frame, and completion
		// is reported without waiting for the slide to finish.
		yield return new WaitForEndOfFrame ();
		_teamList.StartSlide (SlideObject.SlideDirection.Left, 10, false);
		base.InitAsync (onComplete);		
	}

	public override void Format ()
	{
		base.Format ();
		_teamList.onDragFinished -= OnDragFinished;
		_teamList.Clear ();
	}

//-----------------------------------------------------------------
// UI
//-----------------------------------------------------------------
	private void OnTeamSelect(object obj)
	{
		TeamLargeData team = (TeamLargeData) obj;
		
		var profileState = ProfileServiceGenerated.New ().GetState ();
		profileState.ChangeSceneToTeamTop (team.id);
	}
	
	private void OnSortMenuClose(SortUtil.SortInfo sortInfo)
	{
		_searchData.currentSort.Set(sortInfo);

		if (_hasNextPage) {
			// While pages remain unloaded only the server can order the full set, so page 1 is
			// fetched again with the new sort and the loaded pages are dropped.
			SearchTeamName(1, teams =>
			{
				// Replaces the loaded pages and restarts paging from page 1.
				_searchData.result = new List<TeamLargeData>(teams);
				_tailPage = 1;
				_hasNextPage = teams.Count == 30;
				RefreshList();
			});
		}
		else {
			// Every result is already loaded, so a local sort orders the full set with no request.
			TeamLargeData.Sort(_searchData.result, _searchData.currentSort, _searchData.defaultSort);
			RefreshList();
		}
	}
	
	private void RefreshList()
	{
		// Resets the scroll to the top and repositions the table at the end of the frame, after
		// the new rows are set.
		_teamList.Set<TeamSearchResultTeamItem>(GetListParams(), false);
		_teamList.SetScrollValue (Vector2.zero);
		StartCoroutine(Reposition());
	}

	private IEnumerator Reposition()
	{
		yield return new WaitForEndOfFrame();
		_teamList.table.Reposition();
	}
	

//-----------------------------------------------------------------
// MESSAGE (dispatchEvent receive)
//-----------------------------------------------------------------
	private void OnDragFinished(float verticalScrollValue, float horizontalScrollValue) {
		// Drags are ignored while a scene change is in progress.
		if (SceneManager.Instance.isChanging) return;
		
		// A vertical scroll value of 1 or more is taken as reaching the bottom of the list.
		if (verticalScrollValue >= 1) {
			NextPage();
		}
	}

//-----------------------------------------------------------------
// PRIVATE
//-----------------------------------------------------------------
	private void NextPage(){
		if(!_hasNextPage) return;

		int page = _tailPage + 1;
		SearchTeamName(page, teams => {
			// The reply can arrive after the scene object is destroyed; Unity's overloaded null
			// comparison catches that case.
			if(this == null) {
				return;
			}

			// A reply for a page that is no longer the next one is dropped.
			if(page != _tailPage + 1) {
				return;
			}

			// An empty page returns before _hasNextPage changes, so _tailPage stays the same and a
			// later drag asks for the same page again.
			if(teams.Count > 0)
			{
				_tailPage++;
				_searchData.result.AddRange(teams);

				_teamList.Set<TeamSearchResultTeamItem>(GetListParams(), false);
				_teamList.Reposition(true, false);
			} else {
				return;
			}

			// For example, another 30 teams keeps paging on, while 12 stops it.
			_hasNextPage = teams.Count == 30;
		});
	}

	private void SearchTeamName(int page, TeamServiceGenerated.OnSuccessSearchTeamName onSuccess)
	{
		// Sort codes are read from the current sort on each request, so every page, including page
		// 1 after a sort change, uses the same order.
		int sortColumn = _searchData.GetSortColumnValue();
		int sortOrder = _searchData.GetSortOrderValue();
		
		var service = TeamServiceGenerated.New ();
		service.SearchTeamName (page,
		                        _searchData.kana,
		                        _searchData.prefecture,
		                        _searchData.leagueId,
		                        _searchData.blockId,
		                        sortColumn,
		                        sortOrder,
		                        _searchData.isTransferable,
		                        onSuccess,
		                        Singleton<SystemMessageManager>.Instance.HandleError);
	}

	/// <summary>
	/// Builds one row parameter per loaded team, with the team as val and OnTeamSelect as the
	/// select callback; the whole list is rebuilt after each append or re-sort.
	/// </summary>
	private List<ListItemParam> GetListParams()
	{
		int begin = 0;
		int end = _searchData.result.Count;
		
		var areaItems = new List<ListItemParam>();
		for (int i = begin; i < end; i++)
		{
			ListItemParam param = new ListItemParam(_searchData.result[i], OnTeamSelect);
			areaItems.Add(param);
		}
		return areaItems;
	}

	private void OnBackButtonClick()
	{
		// Goes back to the search scene with no parameter.
		SceneManager.Instance.ChangeScene<TeamSearchScene>(null, true);
	}

//-----------------------------------------------------------------
// EVENT
//-----------------------------------------------------------------
	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	
	public override CommonScene.NaviTab GetNaviTab ()
	{
		return CommonScene.NaviTab.Town;
	}
	
	public override void OnGlobalNaviBack ()
	{
		SceneManager.Instance.BackScene ();
	}

	protected override SceneRoot.FooterParam GetFooterParam ()
	{
		// The footer sort menu starts from the current sort and passes the chosen sort to
		// OnSortMenuClose.
		return new SceneRoot.FooterParam(CommonScene.FooterType.High, true,
		    new CommonFooter.SortParam(Obtero.Const.teamSortTypes, OnSortMenuClose, _searchData.currentSort)
		    );
	}
}
