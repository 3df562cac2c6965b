/*
 * Shows a paged ranking of players by highest cleared dungeon floor for one event, with paging and
 * list handling in EventRankingSceneBase. InitWithParam turns the event id into a SceneParam with
 * the cleared-floor raid type. InitAsync clears the list and requests the first page. The success
 * handler shows the player's own rank and floor, passes the response to the base, and then
 * completes the init. The footer offers a rank jumper and a link to the reward scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero;

/// <summary>
/// 討伐個人ランキング順位発表画面
/// ダンジョン踏破階数ランキングイベント(3111)
/// ダンジョン踏破階数ランキング報酬イベント(5111)
/// </summary>
public class EventDungeonFloorRankingScene : EventRankingSceneBase
{
	#region field

	[SerializeField]
	NumberImage _currentRankNo;
	
	[SerializeField]
	GameObject _inRankRoot;
	
	[SerializeField]
	GameObject _outRankRoot;
	
	[SerializeField]
	NumberImage _maxClearedFloor;
	
	[SerializeField]
	AlignObject _alignFloor;

	[SerializeField]
	UIAtlas _buttonAtlas;

	#endregion

	#region メンバー

	Obtero.Service.EventService _service;
	System.Action _onCompleteInitAsync;

	#endregion

	#region SceneBase

	public override string GetHeader()
	{
		return Localization.instance.Get("header_dungeon_floor_ranking");
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		// ボタン
		List<object> buttons = new List<object>();
		buttons.Add(new Button.ButtonParams("btn_sub_txt_ranking_jump", OnTapShowJumper, SeId.Button, labelAtlas: _buttonAtlas));
		buttons.Add(new Button.ButtonParams("label_reward_ranking_floor", OnTapReward, SeId.Button, labelAtlas: _buttonAtlas));

		return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, buttons.ToArray());
	}

	protected override void SetupFooter()
	{
		// 親で前提の事前チェックが何も行われていないので、直接ボタンの有効無効を切り替えている
		base.SetupFooter();
		// Button 0 is the jump button, the first one added in GetFooterParam. It is enabled only
		// when the pager reports entries.
		CommonScene.Instance.UpdateButtonEnabled(0, (_pager != null && _pager.totalEntries > 0));
	}
	#endregion

	#region implement

	public override void Init()
	{
		// Assigned before base.Init, so any override reached from base.Init, such as ClearList,
		// finds the service set.
		_service = Obtero.Service.EventServiceGenerated.New();

		base.Init();
	}

	public override void InitWithParam(object sceneParam)
	{
		// sceneParam must be a boxed int, or this cast throws.
		int eventId = (int)sceneParam;

		var param = new SceneParam();
		param.eventId = eventId;
		param.raidType = Obtero.Const.EventRaidType.DungeonClearedFloor;
		param.isLovePoint = false;

		base.InitWithParam(param);
	}

	//イベントランキング時と違ってINSERT文は重くないので、頭から取得し直したほうがスッキリするが仕様的には1ページ目でひとまず開始する
	public override void InitAsync(System.Action onComplete)
	{
		// 親クラスを継承しない場合は自動で呼び出されない
		// 非同期処理を待って画面の初期化を行うために呼び出しを自身で挟む
		_onCompleteInitAsync = onComplete;

		ClearList();

		// Starts at page 1. base.InitAsync is deferred until the response calls
		// CallCompleteInitAsync.
		AddRanking(1, 0);
	}
	#endregion

	#region リスト
	protected override void ClearList()
	{
		base.ClearList();

		// Also drops the ranking data cached in the service state, which GetRankingListParam
		// returns.
		_service.GetState().ClearRankingDatas();
	}

	protected override void CallAPIGetRanking(int pageNo)
	{
		_service.Ranking(pageNo, _eventId, 1, _raidType, false, OnSuccessRanking, OnFailureRanking);
	}
	#endregion

	#region レスポンス
	void OnSuccessRanking(Obtero.Models.Data.EventUserRankingLargeData ownRank, List<Obtero.Models.Data.EventUserRankingDetailData> rankings, Obtero.Models.Data.PagerData pager, bool needRefresh)
	{
		bool isInRank = false;

		// Defaults for when there is no own data: the out-of-rank root shows and the floor reads
		// 0. The rank number is updated only for a positive rank.
		long currentRankNo = -1;
		long maxClearedFloorNum = 0;

		if (ownRank != null)
		{
			currentRankNo = ownRank.rank;
			maxClearedFloorNum = ownRank.point;
		}

		if (currentRankNo > 0)
		{
			isInRank = true;
			_currentRankNo.SetNumber(currentRankNo);
		}

		_inRankRoot.SetActive(isInRank);
		_outRankRoot.SetActive(!isInRank);

		_maxClearedFloor.SetNumber(maxClearedFloorNum);
		_alignFloor.Reposition();

		CommonScene.Instance.UpdateButtonEnabled(0, (pager != null && pager.totalEntries > 0));

		// The response goes to the base overload before completion is signaled.
		OnSuccessRanking(ownRank, pager, needRefresh);

		CallCompleteInitAsync();
	}

	void OnFailureRanking(Obtero.Models.Data.Metadata meta)
	{
		// 非同期処理の完了を通知する
		CallCompleteInitAsync();

		Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
	}

	/// <summary>
	/// 非同期処理の完了を通知する
	/// </summary>
	void CallCompleteInitAsync()
	{
		// Forwards the held callback once and then nulls it.
		if (_onCompleteInitAsync != null)
		{
			base.InitAsync(_onCompleteInitAsync);
			_onCompleteInitAsync = null;
		}
	}
	#endregion

	#region override
	protected override RankingListParam GetRankingListParam()
	{
		return _service.GetState().userRanking;
	}

	protected override int GetSortOrderByListItem(ListItemBase listItem)
	{
		// A null item sorts as -1.
		if (listItem != null)
		{
			var st = (EventRankingListItem)listItem;
			return st.rankingData.GetSortOrder();
		}

		return -1;
	}

	protected override void AddListItem(Obtero.Models.Data.RankingData data)
	{
		// The cast throws if the data is not EventUserRankingDetailData. SetListItem and Insert
		// use the same cast and floor label.
		AddListItem<EventRankingListItem, EventRankingListItem.Param>(new EventRankingListItem.Param(OnSelectListItem, (Obtero.Models.Data.EventUserRankingDetailData)data, Localization.instance.Get("event_ranking_list_floor")));
	}

	protected override void SetListItem(List<Obtero.Models.Data.RankingData> rankings)
	{
		List<EventRankingListItem.Param> param = new List<EventRankingListItem.Param>();
		foreach (var st in rankings)
		{
			param.Add(new EventRankingListItem.Param(OnSelectListItem, (Obtero.Models.Data.EventUserRankingDetailData)st, Localization.instance.Get("event_ranking_list_floor")));
		}

		SetListItem<EventRankingListItem, EventRankingListItem.Param>(param);
	}

	protected override void Insert(int to, Obtero.Models.Data.RankingData data)
	{
		Insert<EventRankingListItem, EventRankingListItem.Param>(to, new EventRankingListItem.Param(OnSelectListItem, (Obtero.Models.Data.EventUserRankingDetailData)data, Localization.instance.Get("event_ranking_list_floor")));
	}

	void OnSelectListItem(object data)
	{
		Obtero.Models.Data.EventUserRankingDetailData userRanking = (Obtero.Models.Data.EventUserRankingDetailData)data;
		// A null argument casts to null and opens nothing. Otherwise the profile dialog opens for
		// the entry's player id.
		if (userRanking != null)
		{
			long userId = userRanking.player.id;
			Beltelio.Singleton<SceneManager>.Instance.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0, userId));
		}
	}
	#endregion

	#region フッター
	void OnTapShowJumper()
	{
		List<int> award_ranks = GetRankingAwardRanks(1);

		// With no own data or a rank below 1, the jumper gets -1 as the own position; otherwise it
		// gets the own sort order. Total entries fall back to 0 when there is no pager.
		if (_ownRankingData == null || _ownRankingData.rank < 1)
		{
			RankingJumperWindow.Open(new RankingJumperWindow.Param(_pager != null ? _pager.totalEntries : 0, -1, JumpTo, SpriteNameUtil.ColorType.Default, award_ranks.ToArray()));
		}
		else
		{
			int totalEntries = _pager != null ? _pager.totalEntries : 0;
			int sortOrder = _ownRankingData.GetSortOrder();
			var jumpDelegate = new RankingJumperWindow.OnJumpToDelegate(JumpTo);
			RankingJumperWindow.Open(new RankingJumperWindow.Param(totalEntries, sortOrder, jumpDelegate, SpriteNameUtil.ColorType.Default, award_ranks.ToArray()));
		}
	}

	void OnTapReward()
	{
		var nextScene = typeof(EventDungeonFloorRankingRewardScene);
		// Mirrors OnTapRanking in the reward scene, so toggling between the two screens goes back
		// instead of stacking.
		if (Beltelio.Singleton<SceneManager>.Instance.previousMainScene == nextScene)
		{
			// 開く画面が１つ前の画面と同じ画面だった場合は戻るのと同等の動きにする
			Beltelio.Singleton<SceneManager>.Instance.BackScene();
		}
		else
		{
			ChangeEventRaidTypeScene<EventDungeonFloorRankingRewardScene>();
		}
	}
	#endregion
}
