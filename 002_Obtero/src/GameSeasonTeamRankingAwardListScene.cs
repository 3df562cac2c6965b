/*
 * Lists season team ranking awards under one tab per tournament type. InitAsync clones a three-tab
 * controller when the season has an interleague, otherwise a two-tab one. It then labels the tabs,
 * loads every award for the TournamentInfo given to InitWithParam and shows the current tab. The
 * tab controller then calls OnSelectTab, and SetList filters the loaded awards to the chosen type
 * and slides the list in.
 */
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;



public class GameSeasonTeamRankingAwardListScene : SceneRoot {
	#region Components
	[SerializeField]
	private ListContainer _listContainer;

	[SerializeField]
	private Transform _tabControllerRoot;

	[SerializeField]
	private TabController _tab2ControllerPrefab;

	[SerializeField]
	private TabController _tab3ControllerPrefab;

	private TabController _tabController;

	[SerializeField]
	private GameObject _background;

    [SerializeField]
    private SlideObject _slideObject;
	#endregion

	#region Members
	private List<RankingAwardListItem.Param>				_dataList	= new List<RankingAwardListItem.Param>();
	private TournamentInfo					_tournamentInfo;
	private int								_currentTabIndex;
	/// <summary>
	/// Tournament type per tab index; OnSelectTab maps the controller's index through this array.
	/// </summary>
	private SeasonTeamRankingAwardLargeData.TournamentType[]		_tabTypes;

	#endregion

	#region Event
	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_season_team_ranking_award_list");
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        return new SceneRoot.FooterParam(CommonScene.FooterType.Empty);
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam (sceneParam);
		// Any other parameter leaves _tournamentInfo null, and then every tab shows an empty list.
		if ( sceneParam is TournamentInfo )
		{
			_tournamentInfo	= (TournamentInfo)sceneParam;
		}
	}

	public override void InitAsync (System.Action onComplete)
	{
		_currentTabIndex	= 0;
        if (MasterDataManager.currentSeason.HasInterleague())
        {
			_tabController	= _tab3ControllerPrefab.CloneGameObject(_tabControllerRoot);
			_tabTypes	= new SeasonTeamRankingAwardLargeData.TournamentType[]
			{
					SeasonTeamRankingAwardLargeData.TournamentType.Interleague,
					SeasonTeamRankingAwardLargeData.TournamentType.Elimination,
					SeasonTeamRankingAwardLargeData.TournamentType.Koshien,
			};
        }
        else
        {
			_tabController	= _tab2ControllerPrefab.CloneGameObject(_tabControllerRoot);
			_tabTypes	= new SeasonTeamRankingAwardLargeData.TournamentType[]
			{
					SeasonTeamRankingAwardLargeData.TournamentType.Elimination,
					SeasonTeamRankingAwardLargeData.TournamentType.Koshien,
			};
		}
		// The tab prefab held a tab for each tournament type.
		for (int i = _tabController.tabsCount; i < _tabTypes.Length; i++) {
			GameObject tab = new GameObject("_tab" + _tabTypes[i]); tab.transform.parent = _tabController.transform;
			_tabController.Add(tab.AddComponent<TabItemLabel>());
		}
		_tabController.transform.localPosition	= Vector3.zero;
		// The controller delivers selections to OnSelectTab by method name on this object, so
		// renaming that method stops tab switching.
		_tabController.SetReceiver(this.gameObject, "OnSelectTab");

		var supporter = _tabController.GetComponent<TabControllerLabelSupporter>();
		if (supporter != null)
		{
			var texts = new List<string>();
			foreach(var type in _tabTypes)
			{
				// Each label key is the type name in lowercase; for example, Koshien gives
				// game_season_team_ranking_award_koshien.
				texts.Add(Localization.instance.Get("game_season_team_ranking_award_" + type.ToString().ToLower()));
			}
			supporter.SetTabLabelTexts(texts.ToArray());
		}
		
		_tabController.ChangeTabView(_currentTabIndex, true);

		if (_tournamentInfo != null)
		{
			List<SeasonTeamRankingAwardLargeData>	awardList	= MasterDataManager.GetSeasonTeamRankingAwardList(_tournamentInfo.seasonId, _tournamentInfo.leagueId, _tournamentInfo.blockId);
			foreach ( SeasonTeamRankingAwardLargeData data in awardList )
			{
				_dataList.Add(new RankingAwardListItem.Param(data));
			}
		}

		OnSelectTab(_tabController.CurrentTab);
		base.InitAsync (onComplete);
	}

	private void OnSelectTab(int tabIndex)
	{
		var selectTabType	= _tabTypes[tabIndex];
		// Slides right when moving to the same or a later tab, and left when moving back, such as
		// from tab 2 to tab 0. _currentTabIndex is updated only afterwards, so the comparison uses
		// the previous tab.
		SlideObject.Ready(tabIndex >= _currentTabIndex ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left);
		SetList(selectTabType);
		_currentTabIndex	= tabIndex;
	}

	private void SetList(SeasonTeamRankingAwardLargeData.TournamentType type)
	{
		List<ListItemParam>		resultList	= new List<ListItemParam>();
		foreach(var data in _dataList)
		{
			if (data.GetData().GetTournamentType() == type)
			{
				resultList.Add(data);
			}
		}
		// The background shows only when the chosen type has at least one award.
		_background.SetActive(resultList.Count > 0);
		_listContainer.SetAndAddSpacer<RankingAwardListItem,SpacerListItem>(resultList, true);
        _slideObject.SlideIn();
	}
	#endregion

	#region Classes
	public class TournamentInfo
	{
		public int	seasonId;
		public int	leagueId;
		public int	blockId;

		public TournamentInfo(int seasonId, int leagueId, int blockId)
		{
			this.seasonId 	= seasonId;
			this.leagueId	= leagueId;
			this.blockId	= blockId;
		}
	}
	#endregion
}
