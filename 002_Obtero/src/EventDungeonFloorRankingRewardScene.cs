/*
 * Shows the player's dungeon floor ranking result for an event: rank and highest cleared floor
 * from the event service, and a reward list from ranking award master data. InitAsync starts the
 * ranking request, and base.InitAsync runs only after that request succeeds or fails. StartScene
 * builds the reward list in a coroutine without waiting for the request. The footer button opens
 * the floor ranking scene, or goes back to it when it was the previous screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 討伐個人ランキング結果発表画面
/// ダンジョン踏破階数ランキング報酬イベント(5111)
/// </summary>
public class EventDungeonFloorRankingRewardScene : EventRaidTypeSceneBase
{
	#region field

	[SerializeField]
	NumberImage _currentRank;

	[SerializeField]
	GameObject _inRankRoot;

	[SerializeField]
	GameObject _outRankRoot;

	[SerializeField]
	NumberImage _maxClearedFloor;

	[SerializeField]
	AlignObject _maxClearedFloorAlign;

	[SerializeField]
	EventRewardListContainer _listContainer;

	[SerializeField]
	UIAtlas _buttonAtlas;

	#endregion

	#region メンバー

	Obtero.Service.EventService _service;
	/// <summary>
	/// Held completion callback; null once it has been forwarded.
	/// </summary>
	System.Action _onCompleteInitAsync;

	#endregion

	#region SceneBase

	public override string GetHeader()
	{
		return Localization.instance.Get("header_dungeon_floor_ranking_reward");
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}

	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}
	protected override SceneRoot.FooterParam GetFooterParam()
	{
		List<object> buttonParams = new List<object>();
		buttonParams.Add(new Button.ButtonParams("btn_sub_txt_ranking_floor", OnTapRanking, SeId.Button, labelAtlas: _buttonAtlas));

		return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, buttonParams.ToArray());
	}
	#endregion

	public override void Init()
	{
		base.Init();

		// Created here, so Init must run before InitAsync, which uses the service.
		_service = Obtero.Service.EventServiceGenerated.New();
	}

	#region implement
	public override void InitAsync(System.Action onComplete)
	{
		// 親クラスを継承しない場合は自動で呼び出されない
		// 非同期処理を待って画面の初期化を行うために呼び出しを自身で挟む
		_onCompleteInitAsync = onComplete;

		OwnRankingDataGet();
	}

	public override void StartScene()
	{
		base.StartScene();
		StartCoroutine(CoSetRewardList());
	}
	#endregion

	#region データリクエスト

	/// <summary>
	/// 順位・達成階数取得リクエスト
	/// </summary>
	void OwnRankingDataGet()
	{
		// The list is cleared and the no-item root hidden before the request, so neither stale
		// rows nor the empty marker show while waiting.
		ClearList();
		_listContainer.NoItemRootSetActive(false);

		_service.Ranking(null, _eventId, 1, _raidType, true, OnSuccessRanking, OnFailureRanking);
	}

	/// <summary>
	/// 順位・クリアフロア取得成功時
	/// </summary>
	void OnSuccessRanking(Obtero.Models.Data.EventUserRankingLargeData ownRank, List<Obtero.Models.Data.EventUserRankingDetailData> rankings, Obtero.Models.Data.PagerData pager, bool needRefresh)
	{
		// With data, the in-rank root shows only for a positive rank. Without data, the rank shows
		// 0, the floor shows "-", and the in-rank root still shows.
		if (ownRank != null)
		{
			_currentRank.SetNumber(ownRank.rank);
			_maxClearedFloor.SetNumber(ownRank.point);
			
			_inRankRoot.SetActive(ownRank.rank > 0); 
			_outRankRoot.SetActive(!(ownRank.rank > 0)); 
		}
		else
		{
			_currentRank.SetNumber(0);
			_maxClearedFloor.SetNumberFormat("-");

			_inRankRoot.SetActive(true);
			_outRankRoot.SetActive(false); 
		}

		_maxClearedFloorAlign.Reposition();

		CallCompletInitAsync();
	}

	/// <summary>
	/// 順位・クリアフロア取得失敗時
	/// </summary>
	/// <param name="meta"></param>
	void OnFailureRanking(Obtero.Models.Data.Metadata meta)
	{
		// 予期せぬエラーダイアログを表示する
		Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);

		// 非同期処理の完了を通知する
		CallCompletInitAsync();
	}

	/// <summary>
	/// 非同期処理の完了を通知する
	/// </summary>
	void CallCompletInitAsync()
	{
		// Forwards the held callback once and then nulls it, so a repeated response does nothing.
		if (_onCompleteInitAsync != null)
		{
			base.InitAsync(_onCompleteInitAsync);
			_onCompleteInitAsync = null;
		}
	}
	#endregion

	#region リスト

	/// <summary>
	/// 報酬リスト設定コルーチン
	/// </summary>
	IEnumerator CoSetRewardList()
	{
		List<ListItemParam> itemParamList = new List<ListItemParam>();

		// ここより前で乗せるとエラーが起きる
		yield return new WaitForEndOfFrame();

		// Last rank of the previous section. A section whose rank equals it or is one above gets a
		// single-rank title, and any other section gets a range from prevRank + 1. Ranks 1, 2, 10
		// and 100 give 1, 2, 3 to 10 and 11 to 100.
		long prevRank = 0;

		var rankingSections = Obtero.Common.MasterDataManager.GetEventRankingAwardSections(_eventId, _raidType);

		foreach (var section in rankingSections)
		{
			string title = string.Empty;
			if (prevRank == section.rank || prevRank + 1L == section.rank)
			{
				// rankが同じ => 単体の順位表示
				// rankが->「前回rank」の＋１ => 単体の順位表示
				title = string.Format(Localization.instance.Get("event_reward_ranking_section_title_same"), string.Empty, section.rank);
			}
			else
			{
				// 範囲の順位表示
				title = string.Format(Localization.instance.Get("event_reward_ranking_section_title"), string.Empty, prevRank + 1, section.rank);
			}
			prevRank = section.rank;

			// A title entry is added even for a section with no products, so the list is empty
			// only when there are no sections.
			itemParamList.Add(new EventRewardListItem.EventRewardListItemParam(title));

			var sectionProducts = Obtero.Common.MasterDataManager.GetEventRankingAwardSectionProducts(section.id);

			foreach (var product in sectionProducts)
			{
				itemParamList.Add(new EventRewardListItem.EventRewardListItemParam(
					product, (p) =>
					{
						OnShowItemDetail(p);
					}, false));
			}
		}

		if (itemParamList == null || itemParamList.Count <= 0)
		{
			// This is the only place the no-item root is turned on; OwnRankingDataGet turned it
			// off.
			_listContainer.NoItemRootSetActive(true);
		}

		// 非表示で画面外にリストアイテムを出さないようにする
		_listContainer.table.hideInactive = true;

		_listContainer.Set<EventRewardListItem>(itemParamList, false);

		// リポジションして横スライド
		_listContainer.Reposition(true, true);
		_listContainer.StartSlide();
	}

	/// <summary>
	/// 報酬詳細開く
	/// </summary>
	/// <param name="product"></param>
	void OnShowItemDetail(Obtero.Models.Data.EventSectionProductBase product)
	{
		OpenProductDetailWindow(product);
	}
	void OnTapRanking()
	{
		var nextScene = typeof(EventDungeonFloorRankingScene);
		// Going back instead of opening the scene again keeps the ranking and reward screens from
		// stacking on each other.
		if (Beltelio.Singleton<SceneManager>.Instance.previousMainScene == nextScene)
		{
			// 開く画面が１つ前の画面と同じ画面だった場合は戻るのと同等の動きにする
			Beltelio.Singleton<SceneManager>.Instance.BackScene();
		}
		else
		{
			ChangeEventRaidTypeScene<EventDungeonFloorRankingScene>();
		}
	}

	/// <summary>
	/// リストのクリア
	/// </summary>
	void ClearList()
	{
		_listContainer.Clear();
	}
	#endregion
}
