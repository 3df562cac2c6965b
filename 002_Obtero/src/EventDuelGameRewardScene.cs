/*
 * Shows the duel game reward screen for one event: the player's NPC team level, fetched from the
 * duel service, and a reward list built from the duel winner incentive master data. InitAsync
 * holds back the base completion until the level request answers. StartScene builds the list in a
 * coroutine without waiting for that request. GetEventSections makes one section per NPC team
 * level, and GetEventSectionProducts gives each section the rows with that level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventDuelGameRewardScene :
	EventSceneBase
{
	[SerializeField]
	EventRewardListContainer _listContainer;

	[SerializeField]
	NumberImage _npcTeamLevel;

	[SerializeField]
	AlignObject _valueAlignObject;

	int _npcTeamLevelValue;

	/// <summary>
	/// Completion callback held until the level request returns; null once forwarded or after
	/// Format.
	/// </summary>
	System.Action _onCompleteAtInitAsync;

	/// <summary>
	/// イベントイベントID
	/// </summary>
	public int eventId => _eventId;

	#region implement

	protected void CallCompleteInitAsync()
	{
		// Forwards the held callback to base.InitAsync at most once. Because it is then nulled,
		// later calls do nothing, including a response that arrives after Format.
		if (_onCompleteAtInitAsync != null)
		{
			base.InitAsync(_onCompleteAtInitAsync);
			_onCompleteAtInitAsync = null;
		}
	}

	public override void InitAsync(System.Action onComplete)
	{
		// 非同期処理を待って画面の初期化を行うために呼び出しを自身で挟む
		_onCompleteAtInitAsync = onComplete;

		// Only starts the request; base.InitAsync runs later from CallCompleteInitAsync.
		GetOwnData();

		UIPanel panel = _listContainer.GetComponent<UIPanel>();
		if (panel != null)
		{
			// Clip height is 920 with a safe area and 876 otherwise. The y center is minus half of
			// it (920 gives -460), and the width is kept.
			int topMargin = CameraManager.hasSafeArea ? 920 : 876;
			panel.clipRange = new Vector4(0F, topMargin * -0.5f, panel.clipRange.z, topMargin);
		}
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
	}

	public override void StartScene()
	{
		base.StartScene();

		// The reward list needs only master data, so it is built here without waiting for the
		// level request.
		ClearList();
		SetReward();
	}

	public override void Format()
	{
		ClearList();

		_onCompleteAtInitAsync = null;

		base.Format();
	}
	#endregion

	#region Ownデータリスト周り

	/// <summary>
	/// リストのクリア
	/// </summary>
	void ClearList()
	{
		_listContainer.Clear();
	}

	/// <summary>
	/// 自分情報設定
	/// </summary>
	/// <param name="point"></param>
	void SetValue(long point)
	{
		StartCoroutine(CoSetValue(point));
	}

	/// <summary>
	/// 自分情報設定(非同期)
	/// </summary>
	/// <param name="point"></param>
	/// <returns></returns>
	IEnumerator CoSetValue(long point)
	{
		_npcTeamLevel.SetNumber(point);

		// Waits a frame so the align object repositions after the new number is applied.
		yield return null;

		_valueAlignObject.Reposition();
	}

	//APIからもらったデータをセット
	protected void GetOwnData()
	{
		var service = Obtero.Service.DuelServiceGenerated.New();
		// On success the level is shown before completion is signaled. On failure completion is
		// signaled first and the error is handled after.
		service.DuelLevel(eventId, (npcTeamLevel) =>
		{
			_npcTeamLevelValue = npcTeamLevel;

			// NPCチームレベル回収数を設定する
			SetOwnData();

			// 非同期処理の完了を通知する
			CallCompleteInitAsync();
		},
		(meta) =>
		{
			// 非同期処理の完了を通知する
			CallCompleteInitAsync();

			// 予期せぬエラーダイアログを表示する
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}

	void SetOwnData()
	{
		SetValue(_npcTeamLevelValue);
		ChangeHeader(false, string.Empty);
		SetupFooter();
	}

	#endregion

	#region リストアイテム

	void SetReward()
	{
		StartCoroutine(CoSetReward());
	}

	IEnumerator CoSetReward()
	{
		Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading();

		var pointSections = GetEventSections();

		_listContainer.Clear();

		// The no-item root is hidden only when there is at least one section; otherwise it is left
		// as it was.
		if (pointSections.Count > 0)
		{
			_listContainer.NoItemRootSetActive(false);
		}

		// Saved so the list can return here after being filled off screen at x 5000.
		Vector3 defaultPosition = _listContainer.transform.localPosition;

		// リストが見えていると読み込み負荷がかかるため一時的に非表示にする
		_listContainer.transform.localPosition = Vector3.right * 5000;

		// リストのデータが増えすぎてエラーが出るので、併せてGCを呼び出す
		System.GC.Collect();

		yield return null;

		List<ListItemParam> list = new List<ListItemParam>();
		// Counts products across all sections and is not reset per section.
		int parseNum = 0;
		foreach (var section in pointSections)
		{
			EventRewardListItem.EventRewardListItemParam sectionParam = new EventRewardListItem.EventRewardListItemParam(section.GetName());
			list.Add(sectionParam);

			var pointProductDatas = GetEventSectionProducts(section);

			foreach (var productData in pointProductDatas)
			{
				var param = new EventRewardListItem.EventRewardListItemParam(
					productData,
					(p) =>
					{
						OnShowItemDetail(p);
					}, false);
				list.Add(param);

				//マスターの内容量が大きい場合、1フレームの処理限界を越えそうになるため、
				//10個ごとにリストに乗せるのを一旦止一フレーム待つ
				parseNum++;
				// Yields once the count passes 10, which is one frame per 11 products; 25 products
				// yield after the 11th and 22nd.
				if (parseNum > 10)
				{
					yield return null;
					parseNum = 0;
				}
			}
		}

		_listContainer.Set<EventRewardListItem>(list, false);

		SlideObject.slideDirection = SlideObject.SlideDirection.Left;

		// 非表示で画面外にリストアイテムを出さないようにする
		_listContainer.table.hideInactive = true;

		// リポジションして横スライド
		_listContainer.Reposition(true, true);

		// One frame after repositioning, the list moves back to its saved position and slides in,
		// and only then is the loading display hidden.
		yield return null;

		_listContainer.transform.localPosition = defaultPosition;
		_listContainer.StartSlide();

		Beltelio.Singleton<LoadingManager>.Instance.HideLoading();
	}

	/// <summary>
	/// 商品の詳細表示
	/// </summary>
	/// <param name="productData"></param>
	void OnShowItemDetail(Obtero.Models.Data.EventSectionProductBase productData)
	{
		OpenProductDetailWindow(productData);
	}
	#endregion

	#region implement

	public override string GetHeader()
	{
		return Localization.instance.Get("header_duel_game_reward");
	}

	/// <summary>
	/// マスタデータ削減用遅延ロードデータ: EventDuelGameRewardSection
	/// duel_game_winner_incentives を EventDuelGameRewardScene 用でページングして使いやすいように加工する
	/// </summary>
	/// <returns></returns>
	public List<Obtero.Models.Data.EventSectionBase> GetEventSections()
	{
		// Keeps the first row of each NPC team level for this event, in the order the rows appear,
		// and sets the previous section's max to the new level minus one. Levels 1, 5 and 10 give
		// sections 1 to 4, 5 to 9 and 10; the last keeps max 0.
		var winner_incentives = Obtero.Common.MasterDataManager.duelGameWinnerIncentives;

		List<Obtero.Models.Data.EventSectionBase> sections = new List<Obtero.Models.Data.EventSectionBase>();

		EventDuelGameRewardSection prevEventSection = null;
		foreach (var incentive in winner_incentives)
		{
			// The cast holds because only EventDuelGameRewardSection objects are added. Rows of
			// other events leave prevEventSection unchanged.
			if (incentive.eventId == eventId && !sections.Exists(s => ((EventDuelGameRewardSection)s).incentive.npcTeamLevel == incentive.npcTeamLevel))
			{
				var eventSection = new EventDuelGameRewardSection();
				eventSection.SetIncentiveData(incentive);
				sections.Add(eventSection);

				if (prevEventSection != null)
				{
					prevEventSection.maxNpcTeamLevel = incentive.npcTeamLevel - 1;
				}

				prevEventSection = eventSection;
			}
		}

		return sections;
	}

	/// <summary>
	/// マスタデータ削減用遅延ロードデータ: EventDuelGameRewardSection
	/// duel_game_winner_incentives を EventDuelGameRewardScene 用でどのページのプロダクトなのかを判定して見つけて使いやすいように加工する
	/// </summary>
	/// <returns></returns>
	public List<Obtero.Models.Data.EventSectionProductBase> GetEventSectionProducts(Obtero.Models.Data.EventSectionBase sectionBase)
	{
		var winner_incentives = Obtero.Common.MasterDataManager.duelGameWinnerIncentives;
		var section = (EventDuelGameRewardSection)sectionBase;

		List<Obtero.Models.Data.EventSectionProductBase> sections = new List<Obtero.Models.Data.EventSectionProductBase>();

		foreach (var incentive in winner_incentives)
		{
			// Several rows at one level become several products, and this includes the row the
			// section was built from.
			if (incentive.eventId == eventId && section.incentive.npcTeamLevel == incentive.npcTeamLevel)
			{
				var eventSection = new EventDuelGameRewardSectionProduct();
				eventSection.SetIncentiveData(incentive);
				sections.Add(eventSection);
			}
		}

		return sections;
	}

	#region implement
	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}
	#endregion

	#region SceneBase
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}
	protected override SceneRoot.FooterParam GetFooterParam()
	{
		return new SceneRoot.FooterParam(CommonScene.FooterType.Empty, false);
	}
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	#endregion
}
#endregion
