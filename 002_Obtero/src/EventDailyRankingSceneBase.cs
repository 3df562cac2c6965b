/*
 * Abstract base for daily ranking scenes that adds a row of phase tabs to the ranking list.
 * CoSetupCalender builds one DailyCalenderItem per phase a single time, registers each tab with
 * the tab controller, and selects tab 0 when no phase is chosen yet. Selecting a tab stores
 * _selectedPhase, clears the list and calls AddRanking(1, 0). GetDailyRankingAwardRanks supplies
 * the distinct award ranks for one target type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Service;
using Obtero.Util;
using Obtero.Models.Data;
using UnityEngine;

public abstract class EventDailyRankingSceneBase : EventRankingSceneBase
{
	#region Prefab
	[SerializeField]
	protected NumberImage _currentRankNo;
	[SerializeField]
	protected GameObject _InRankerRoot;
	[SerializeField]
	protected GameObject _OutRankerRoot;
	[SerializeField]
	protected NumberImage _currentPoint;
	[SerializeField]
	protected UIAtlas _buttonAtlas;
	#endregion
	
	protected Action							_onCompleteAtInitAsync;
	protected EventService						_svc;

	// ランキング期間ボタンのコンテナ
	[SerializeField]
	private ListContainer						_calenderContainer;
	// ランキング期間ボタンのタブコントローラー
	[SerializeField]
	private TabController						_calenderTabController;
	// ランキング期間ボタンで現在選択しているもの phase値 初期値はnull
	protected int? 								_selectedPhase;

	// 初期化が終わっているかどうか
	private bool								_isInitCalender;

	protected EventDailyRankingSceneBase ()
	{}

	// ***********************Header*********************//
	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}

	protected IEnumerator CoSetupCalender( List<int> phases)
	{
		// Once _isInitCalender is set, later calls return at once. A null or empty phase list also
		// returns, but leaves the flag unset so a later call can still build the tabs.
		if(_isInitCalender || phases == null || phases.Count == 0)
		{
			yield break;
		}
		_isInitCalender = true;

		var paramList = new List<ListItemParam>();

		_calenderContainer.Clear();
		_calenderTabController.Clear();
		// Waits one frame after clearing before adding the new items.
		yield return null;

		for( int i = 0; i < phases.Count; i++ )
		{
			// Each calendar item carries its phase value and OnSelectDay as its callback.
			paramList.Add( new ListItemParam( phases[i], OnSelectDay) );
		}

		_calenderContainer.Set<DailyCalenderItem>( paramList ,true);
		foreach( DailyCalenderItem item in _calenderContainer.items )
		{
			_calenderTabController.Add( item.tabItem );
		}

		// 初回だけランキングデータを呼び出してもランキングボードが作られないので0番のタブは呼び出しておく
		if( !_selectedPhase.HasValue )
		{
			_calenderTabController.ChangeTabView( 0, true );
		}
	}

	private void OnSelectDay( object param)
	{
		// Parameters that are not an int are ignored.
		if( param is int )
		{
			_selectedPhase = (int)param;
			ClearList();
			AddRanking(1, 0);
		}
	}

	//***************************Data用Method****************************//
	protected List<int> GetDailyRankingAwardRanks( EventTargetType targetType )
	{

		List<EventDailyRankingAwardSectionLargeData> allDataList = MasterDataManager.GetEventDailyRankingAwardSections(_eventId);
		// Only sections for the given target type are kept, sorted by rank ascending.
		List<EventDailyRankingAwardSectionLargeData> sectionList = allDataList.FindAll(m => (m.targetType == targetType));
		sectionList.Sort( delegate( EventDailyRankingAwardSectionLargeData a, EventDailyRankingAwardSectionLargeData b)
			{
				return a.rank - b.rank;
			}
			);

		List<int> result = new List<int>();
		// The result always starts with 1, followed by each distinct rank in ascending order.
		// Ranks 10, 1, 3, 10 sort to 1, 3, 10, 10 and give [1, 3, 10]; with no sections the result
		// is [1].
		result.Add(1);
		foreach( EventDailyRankingAwardSectionLargeData rankingSection in sectionList)
		{
			if( result.Contains( rankingSection.rank))
			{
				continue;
			}
			result.Add( rankingSection.rank );
			
			Debug.Log("rank:" + rankingSection.rank);
		}
		return result;
	}
}
