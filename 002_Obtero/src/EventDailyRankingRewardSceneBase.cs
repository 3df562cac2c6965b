/*
 * Base scene for a daily ranking reward list. InitAsync stores the completion callback, creates
 * the event service, clears the list and calls GetOwnData(false), which does nothing here.
 * Subclasses override it and are expected to end in CallCompleteInitAsync or OnFailureRanking,
 * either of which runs base InitAsync once. StartScene builds the list from master data in a
 * coroutine: one title row for each section matching GetTargetType, each followed by that
 * section's products.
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

public class EventDailyRankingRewardSceneBase : EventSceneBase {

	[SerializeField]
	private Transform _footer;

	[SerializeField]
	protected EventRewardListContainer 				_listContainer;
	[SerializeField]
	protected UIAtlas _buttonAtlas;

	private Action					_onCompleteAtInitAsync;
	protected EventService			_svc;
	private List<ListItemParam>		_list = new List<ListItemParam>();

	public EventDailyRankingRewardSceneBase () : base() {}

	protected virtual EventTargetType GetTargetType()
	{
		return EventTargetType.Player;
	}

	//***********************PreCheck*********************//
	public override void InitAsync (Action onComplete)
	{
		// Held until a subclass finishes loading its own data and calls CallCompleteInitAsync.
		_onCompleteAtInitAsync = onComplete;
		_svc = EventServiceGenerated.New();
		
		ClearList();
		
		GetOwnData(false);
	}

	public override void StartScene ()
	{
		base.StartScene ();
		SetReward();
	}

	public override void Format ()
	{
		_svc = null;
		ClearList();
		
		base.Format();
	}

	protected void ClearList()
	{
		_listContainer.Clear();
	}

	protected void CallCompleteInitAsync ()
	{
		if (_onCompleteAtInitAsync != null) {
			base.InitAsync(_onCompleteAtInitAsync);
			// Nulled after use, so any later call does nothing.
			_onCompleteAtInitAsync = null;
		}
	}

	protected virtual void GetOwnData( bool afterSet = true )
	{
		// virtual only, No process.
	}

	protected void SetReward()
	{
		StartCoroutine (CoSetReward());
	}

	private IEnumerator CoSetReward()
	{
		_list.Clear ();
		// Waits one frame after clearing before rebuilding the rows.
		yield return null;

		long prevRank = 0;
		List<EventDailyRankingAwardSectionLargeData> rankingSections = MasterDataManager.GetEventDailyRankingAwardSections(_eventId);
		foreach (var section in rankingSections) {
			if (section.targetType == GetTargetType()) {
				string sectionName = string.Empty;
				// The title shows the range from the previous section's rank plus one up to this
				// rank, or a single rank when that range holds one value. Sections ranked 1, 3 and
				// 10 give 1, 2 to 3, and 4 to 10; ranges are only meaningful when sections arrive
				// in ascending rank order.
				if (prevRank == section.rank || prevRank + 1 == section.rank) {
					sectionName = string.Format(Localization.instance.Get("event_daily_reward_ranking_section_title_same"), section.rank);
				} else {
					sectionName = string.Format(Localization.instance.Get("event_daily_reward_ranking_section_title"), (prevRank + 1), section.rank);
				}
				prevRank = section.rank;
				
				_list.Add (new EventRewardListItem.EventRewardListItemParam(sectionName));
				
				var items = MasterDataManager.GetEventDailyRankingAwardSectionProducts(section.id);
				foreach (var item in items) {
					_list.Add (new EventRewardListItem.EventRewardListItemParam(item, OnShowItemDetail, false));
				}
			}
		}
		
		if (_list == null || _list.Count <= 0) {
			// An empty result shows the no-item root instead of rows.
			_listContainer.NoItemRootSetActive (true);
		}
		_listContainer.table.hideInactive = true;
		_listContainer.Set<EventRewardListItem> (_list, false);
		_listContainer.Reposition (true, true);
		_listContainer.StartSlide (10);
	}

	protected void OnFailureRanking(Metadata meta)
	{
		CallCompleteInitAsync ();
		// Initialisation is completed before the error is handled, so the scene is not left
		// waiting.
		SystemMessageManager.Instance.HandleError (meta);
	}

	private void OnShowItemDetail(EventSectionProductBase productData)
	{
		OpenProductDetailWindow (productData, null);
	}

	//***********************Header*********************//
	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab ()
	{
		return CommonScene.NaviTab.MyPage;
	}

	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}
}
