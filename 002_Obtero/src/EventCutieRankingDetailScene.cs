/*
 * Ranking scene for one cutie in an event. It turns its own param into the base ranking scene's
 * param for a player raid ranking with love points on, then fetches pages through the cutie
 * ranking service call. The footer offers a rank jumper and the cutie reward scene.
 */
using Beltelio;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Util;
using System.Collections.Generic;
using UnityEngine;

public class EventCutieRankingDetailScene : EventRankingScene
{
	public class Param
	{
		public int eventId;

		public int cutieId;

		public Param(int eventId, int cutieId)
		{
			this.eventId = eventId;
			this.cutieId = cutieId;
		}
	}

	private Param _param;

	private int _cutieId;

	public override void InitWithParam(object sceneParam)
	{
		// A null param leaves both this scene's fields and the base initialization untouched.
		if (sceneParam != null)
		{
			_param = (Param)sceneParam;
			_cutieId = _param.cutieId;
			EventRaidTypeSceneBase.SceneParam arg = new EventRaidTypeSceneBase.SceneParam
			{
				eventId = _param.eventId,
				raidType = EventRaidType.Player,
				isLovePoint = true
			};
			base.InitWithParam(arg);
		}
	}

	public override string GetHeader()
	{
		string text = Localization.instance.Get("header_event_cycling_cutie_ranking_detail");
		UserUnlockedCutieData userUnlockedCutieData = MyUserData.Instance.GetUserUnlockedCutieData(_cutieId);
		bool isMissionPhasePassed = MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Mission);
		string arg;
		// After the mission phase, the name shows when the cutie is unlocked; before it, only
		// cutie 201 shows a name. Every other case shows "???".
		if (isMissionPhasePassed)
		{
			arg = ((userUnlockedCutieData == null) ? "???" : MasterDataManager.GetCutie(userUnlockedCutieData.cutieId).name);
		}
		else
		{
			arg = ((_cutieId != 201) ? "???" : MasterDataManager.GetCutie(userUnlockedCutieData.cutieId).name);
		}
		return string.Format(text, arg);
	}

	protected override void CallAPIGetRanking(int pageNo)
	{
		_svc.CutieRanking(pageNo, _eventId, GetTermNumberByTabIndex(), _cutieId, OnSuccessCutieRanking, OnFailureRanking);
	}

	private void OnSuccessCutieRanking(EventCutieUserRankingLargeData ownRank, List<EventUserRankingDetailData> rankings, PagerData pager, bool needRefresh)
	{
		OnSuccessRanking(ownRank, null, pager, needRefresh);
	}

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		List<object> list = new List<object>();
		list.Add(new Button.ButtonParams("btn_sub_txt_ranking_jump", OnTapCutieShowJumper, SeId.Button, false, _buttonAtlas));
		list.Add(new Button.ButtonParams("btn_brown_txt_reward_mane", OnTapCutieReward, SeId.Button, false, _buttonAtlas));
		return new SceneRoot.FooterParam(CommonScene.FooterType.High, true, list.ToArray());
	}

	private void OnTapCutieReward()
	{
		// If the reward scene was the previous main scene, the scene goes back to it; otherwise a
		// new one opens with the event id and own ranking.
		if (Singleton<SceneManager>.Instance.previousMainScene == typeof(EventCutieRankingRewardScene))
		{
			Singleton<SceneManager>.Instance.BackScene();
			return;
		}
		EventCutieRankingRewardScene.Param sceneParam = new EventCutieRankingRewardScene.Param(_eventId, (EventCutieUserRankingLargeData)_ownRankingData);
		Singleton<SceneManager>.Instance.ChangeScene<EventCutieRankingRewardScene>(sceneParam, true);
	}

	private void OnTapCutieShowJumper()
	{
		int index = _cutieId;
		EventRaidType raidType = (EventRaidType)index;
		List<int> rankingAwardRanks = GetRankingAwardRanks(GetTermNumberByTabIndex(), raidType);
		// With no own data or a rank below 1, the jumper opens with -1 as the own sort order;
		// otherwise it gets the own ranking's sort order. Both paths pass the total entry count,
		// which is 0 when no pager has loaded.
		if (_ownRankingData == null || _ownRankingData.rank < 1)
		{
			int totalPageEntries = ((_pager != null) ? _pager.totalEntries : 0);
			RankingJumperWindow.Open(new RankingJumperWindow.Param(totalPageEntries, -1, OnJumpTo, SpriteNameUtil.ColorType.Default, rankingAwardRanks.ToArray()));
			return;
		}
		int entryCount = ((_pager != null) ? _pager.totalEntries : 0);
		int sortOrder = _ownRankingData.GetSortOrder();
		RankingJumperWindow.OnJumpToDelegate onJumpTo = OnJumpTo;
		int[] awardRanks = rankingAwardRanks.ToArray();
		RankingJumperWindow.Open(new RankingJumperWindow.Param(entryCount, sortOrder, onJumpTo, SpriteNameUtil.ColorType.Default, awardRanks));
	}
}
