/*
 * Shows the cycling event's cutie ranking top screen: the player's own cutie as an animated avatar
 * with its name, rank and points, above a list of the cuties the player may see. InitWithParam
 * picks the event id and the latest started open term. InitAsync then asks the event service for
 * the player's cutie and the rankings of that event and term. Its success callback builds the
 * avatar and then the list, and the list pass also fills the rank and point figures. A tapped row
 * opens the detail scene, and the footer opens the cutie list or the reward scene. Format hands
 * back the pooled avatar and stops its idle loop.
 */
using Beltelio;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CyclingCutieRankingTopScene : SceneRoot
{
	[SerializeField]
	private Transform _cutieAvatarContainer;

	[SerializeField]
	private UIWidget _cutieAvatarBackDepth;

	[SerializeField]
	private UILabel _cutieName;

	[SerializeField]
	private NumberImage _rank;

	[SerializeField]
	private NumberImage _point;

	[SerializeField]
	private ListContainer _listContainer;

	[SerializeField]
	private UIAtlas footerBtnAtlas;

	[SerializeField]
	private CyclingCutieSchoolSwitch _schoolSwitch;

	/// <summary>
	/// Pooled avatar, taken in SetupCutie only while null and released in Format.
	/// </summary>
	private CutieAvatarAnimation _cutieAvatar;

	/// <summary>
	/// Cutie id from the CutieInfo response; SetupList compares each master cutie to it to find the
	/// row whose rank goes in the header.
	/// </summary>
	private int _myCutieId;

	private int _eventId;

	private int _termNumber;

	/// <summary>
	/// Ranking row of the player's own cutie, passed to the reward scene; null when the rankings
	/// hold no row for it or before the list is built.
	/// </summary>
	private EventCutieUserRankingEmblemData _ownRank;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// as the scene file filled: the list's item prefab
		_listContainer.SetListItemPrefab(Resources.Load<CyclingCutieRankingListItem>("CyclingCutieRankingListItem"));
		base.Awake();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		// A non-int param leaves _eventId as it was, so the term lookup then uses the earlier or
		// default id.
		if (sceneParam is int)
		{
			_eventId = (int)sceneParam;
		}
		List<EventTermLargeData> eventTerms = MasterDataManager.GetEventTerms(_eventId, EventTermLargeData.TermType.Open);
		DateTime now = DateTimeUtil.Now;
		// Keeps the last started term in list order: with terms 1, 2 and 3 starting in the past,
		// the past and the future, _termNumber ends as 2; if none has started, it keeps its
		// earlier value.
		int i = 0;
		for (int count = eventTerms.Count; i < count; i++)
		{
			EventTermLargeData eventTermLargeData = eventTerms[i];
			if (eventTermLargeData.startAt <= now)
			{
				_termNumber = eventTermLargeData.termNumber;
			}
		}
	}

	public override void InitAsync(Action onComplete)
	{
		// Both callbacks call base.InitAsync, so loading completes whether the request succeeds or
		// fails; on failure the avatar and list stay empty and the error goes to the shared
		// handler.
		new EventService().CutieInfo(_eventId, _termNumber, delegate(int cutieId, List<EventCutieUserRankingEmblemData> rankings)
		{
			base.InitAsync(onComplete);
			_myCutieId = cutieId;
			// _myCutieId must be set before SetupList, which matches against it.
			SetupCutie(cutieId);
			SetupList(rankings);
		}, delegate(Metadata metadata)
		{
			base.InitAsync(onComplete);
			Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	private void SetupCutie(int cutieId)
	{
		// Only the first call builds the avatar; a later call keeps it and its animation data but
		// still refreshes the name, idle loop and school switch.
		if (_cutieAvatar == null)
		{
			_cutieAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<CutieAvatarAnimation>();
			CutieAvatarAnimationData param = new CutieAvatarAnimationData(cutieId);
			_cutieAvatar.gameObject.SetActive(true);
			_cutieAvatar.transform.parent = _cutieAvatarContainer;
			_cutieAvatar.transform.localScale = Vector3.one;
			_cutieAvatar.transform.localPosition = Vector3.zero;
			_cutieAvatar.renderQueueAdjuster.targetWidget = _cutieAvatarBackDepth;
			_cutieAvatar.direction = BaseAvatarAnimation.Direction.FrontRight;
			_cutieAvatar.SetUp(param);
		}
		CutieData cutie = MasterDataManager.GetCutie(cutieId);
		_cutieName.text = cutie.name;
		// Started by name so Format can stop it by the same name.
		StartCoroutine("CutieStay");
		_schoolSwitch.UpdateCutieSchool(_cutieAvatar, cutie);
	}

	/// <summary>
	/// Idle loop: standing talk pose, a one-second wait, then CyclingTalk1 or CyclingTalk2, waiting
	/// until that clip stops before starting over; it runs until stopped.
	/// </summary>
	private IEnumerator CutieStay()
	{
		while (true)
		{
			_cutieAvatar.Play(CutieAvatarAnimation.AnimationName.CyclingTalkStay);
			yield return new WaitForSeconds(1f);
			// The integer overload excludes the upper bound, so index is 1 or 2.
			int index = UnityEngine.Random.Range(1, 3);
			_cutieAvatar.Play($"CyclingTalk{index}");
			while (_cutieAvatar.isPlaying)
			{
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Rows follow master cutie order; each cutie is matched to its ranking row by id, and a cutie
	/// with no row gets a null rankData.
	/// </summary>
	private void SetupList(List<EventCutieUserRankingEmblemData> rankings)
	{
		foreach (CutieData cutie in MasterDataManager.cuties)
		{
			UserUnlockedCutieData userUnlockedCutieData = MyUserData.Instance.GetUserUnlockedCutieData(cutie.id);
			UserCutieLargeData userCutieData = MyUserData.Instance.GetUserCutieData(cutie.id);
			EventCutieUserRankingEmblemData rankData = rankings.Find((EventCutieUserRankingEmblemData r) => r.cutieId == cutie.id);
			bool isShown = false;
			// None always shows the cutie, NeedUnlockData only when the player has unlock data for
			// it; any other condition leaves it hidden.
			switch (cutie.displayConditionType)
			{
			case CutieData.CutieDisplayConditionType.None:
				isShown = true;
				break;
			case CutieData.CutieDisplayConditionType.NeedUnlockData:
				isShown = (userUnlockedCutieData != null);
				break;
			}
			if (isShown)
			{
				CyclingCutieRankingListItem.CutieListShowItemParam cutieListShowItemParam = new CyclingCutieRankingListItem.CutieListShowItemParam(cutie, userUnlockedCutieData, userCutieData, rankData);
				// Rows are added without repositioning; the single Reposition after the loops lays
				// them out and resets the scroll.
				_listContainer.Add<CyclingCutieRankingListItem>(new ListItemParam(cutieListShowItemParam, OnTapListItem), reposition: false);
			}
			// The own rank is filled in even when that cutie's row is hidden.
			if (cutie.id == _myCutieId)
			{
				_ownRank = rankData;
				SetupRankInfo(rankData);
			}
		}
		foreach (CyclingCutieRankingListItem item in _listContainer.items)
		{
			item.ShowImage();
		}
		_listContainer.Reposition(isResetScrollView: true, updateEvacuation: true);
	}

	private void SetupRankInfo(EventCutieUserRankingEmblemData rankData)
	{
		// Figures are shown only when rank and point are both nonzero; rank 5 with 0 points, or a
		// null row, shows a dash in both.
		if (rankData != null && rankData.point != 0L && rankData.rank != 0L)
		{
			_rank.SetNumber(rankData.rank);
			_point.SetNumber(rankData.point);
		}
		else
		{
			_rank.SetNumberFormat("-");
			_point.SetNumberFormat("-");
		}
	}

	public void OnTapListItem(object param)
	{
		Debug.Log("OnTapItem");
		// The param is the row's CutieListShowItemParam; its master id picks the cutie for the
		// detail scene.
		CyclingCutieRankingListItem.CutieListShowItemParam cutieListShowItemParam = (CyclingCutieRankingListItem.CutieListShowItemParam)param;
		EventCutieRankingDetailScene.Param param2 = new EventCutieRankingDetailScene.Param(_eventId, cutieListShowItemParam.master.id);
		Singleton<SceneManager>.Instance.ChangeScene<EventCutieRankingDetailScene>(param2);
	}

	private void OnTapCutieList()
	{
		Singleton<SceneManager>.Instance.ChangeScene<CutieListScene>();
	}

	private void OnTapReward()
	{
		Debug.Log("OnTapReward");
		// _ownRank may be null when the own cutie has no ranking row.
		EventCutieRankingRewardScene.Param param = new EventCutieRankingRewardScene.Param(_eventId, _ownRank);
		Singleton<SceneManager>.Instance.ChangeScene<EventCutieRankingRewardScene>(param);
	}

	public override void Format()
	{
		base.Format();
		// Clears per-visit state so the scene can be shown again; the next SetupCutie then takes a
		// fresh avatar from the pool.
		_ownRank = null;
		StopCoroutine("CutieStay");
		if (_cutieAvatar != null)
		{
			_cutieAvatar.Release();
			_cutieAvatar = null;
		}
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_cycling_cutie_ranking_top");
	}

	protected override SceneRoot.FooterParam GetFooterParam()
	{
        // Button order matters: index 0 is the cutie list and index 1 the reward.
        List<object> list = new List<object>();
        list.Add(new Button.ButtonParams("btn_brown_txt_list_mane", OnTapCutieList, SeId.Button, isPriority: false, footerBtnAtlas));
        list.Add(new Button.ButtonParams("btn_brown_txt_reward_mane", OnTapReward, SeId.Button, isPriority: false, footerBtnAtlas));
        return new SceneRoot.FooterParam(CommonScene.FooterType.High, false, list.ToArray());
    }

    protected override void SetupFooter()
	{
		bool missionTutorialPassed = MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Mission);
		base.SetupFooter();
		// Index 0, the cutie list button, is enabled only after the mission expansion tutorial
		// phase; the call follows base.SetupFooter.
		CommonScene.Instance.UpdateButtonEnabled(0, missionTutorialPassed);
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override bool triggerGC => true;

	public override void OnGlobalNaviBack()
	{
		Singleton<SceneManager>.Instance.BackScene();
	}
}
