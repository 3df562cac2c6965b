/*
 * A row in the practice area list that shows the meteor event either as a boss fight or as a
 * normal event area, and keeps its timers current. SetUp reads the shared practice state, picks
 * the boss layout only when a boss with life left exists, and chooses the area thumbnail for that
 * boss type. Init starts a once-a-second RefreshRemainTime and Format stops it. Each tick updates
 * the event end time and the unique cheer display. It then updates either the boss timer or the
 * fever gauge, depending on whether SetUp left the boss root active.
 */
using System;
using Beltelio;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using Obtero.Assets;


public class PracticeMeteorListItem : PracticeListEventAreaItem
{
	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private UILabel _areaName;

	[SerializeField]
	private UISprite _areaImage;

	[SerializeField]
	private UISprite _mark;

	[SerializeField]
	private UILabel _eventRemainTime;

	[SerializeField]
	private GameObject _bossRemainRoot;

	[SerializeField]
	private MiniGameHitPointMultiLayerGauge _bossHitPointGauge;

	[SerializeField]
	private NumberImage _bossRemainTime;

	[SerializeField]
	private GameObject _attackedPlayerRoot;

	[SerializeField]
	private NumberImage _attackedPlayerNum;

	[SerializeField]
	private GameObject _uniqueCheerRoot;

	[SerializeField]
	private AssetBundleSprite _uniqueCheerBackground;

	[SerializeField]
	private NumberImage _uniqueCheerRemainTime;

	[SerializeField]
	private GameObject _bossFeverGaugeRoot ;

	[SerializeField]
	private UISlider _bossFeverGauge;

	[SerializeField]
	private GameObject _bossAlertLevelRoot;

	[SerializeField]
	private NumberImage _bossAlertLevel;

	[SerializeField]
	private GameObject _bossFeverMaxRoot;

	[SerializeField]
	private UILabel _bossFeverGaugeRemainTime;

	/// <summary>
	/// Set in SetUp from the practice state. When it is null or has no remaining life, the row uses
	/// the normal layout.
	/// </summary>
	private UserMeteorBossData _bossMeteorData;

	private MeteorPracticeData _meteorPracticeData;

	/// <summary>
	/// Cached cheer entry. While it is null, RefreshEventCheerRemainTime asks the practice state
	/// again on each tick.
	/// </summary>
	private TeamEventCheerDetailData _uniqueCheerData;


	public override void Init ()
	{
		base.Init ();
		// Unity calls RefreshRemainTime by name after one second and then every second until
		// Format cancels it. SetUp also calls it directly, so the row is filled before the first
		// tick.
		InvokeRepeating("RefreshRemainTime", 1, 1);
	}


	public override void Format ()
	{
		base.Format ();
		// Stops the repeating refresh started in Init, so a formatted row no longer updates its
		// timers.
		CancelInvoke ("RefreshRemainTime");
	}


	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);

		PracticeState state = PracticeService.New().GetState ();

		int eventId = state.meteorPracticeData.eventId;
		SetEventId (eventId);

		_meteorPracticeData = state.meteorPracticeData;
		_bossMeteorData = state.meteorPracticeData.userMeteorBoss;

		// A boss with remainLife 0 is shown as a normal area even though boss data exists.
		if (_bossMeteorData != null && _bossMeteorData.remainLife > 0) {
			SetUpAsBoss ();
			SetAreaImage (_bossMeteorData.meteorBossData.bossType);

		} else {
			SetUpAsNormal ();
			SetAreaImage (MeteorBossData.BossType.None);
		}

		RefreshRemainTime ();
	}


	private void SetUpAsNormal()
	{
		_background.spriteName = "list_map";
		_mark.spriteName = "icon_event";

		EventLargeData eventData = MasterDataManager.GetEvent (_eventId);
		if (eventData != null)
		{
			_areaName.text = eventData.name;
		}
		else
		{
			Debug.Log("EventData is null. EventID:" + _eventId);
			_areaName.text = string.Empty;
		}

		_bossRemainRoot.SetActive (false);
		_bossFeverGaugeRoot.SetActive (true);
	}


	private void SetUpAsBoss()
	{
		MeteorBossData.BossType bossType = _bossMeteorData.meteorBossData.bossType;

		_bossRemainRoot.SetActive (true);
		_bossFeverGaugeRoot.SetActive (false);

		switch (bossType)
		{
		case MeteorBossData.BossType.Normal :
		case MeteorBossData.BossType.Special :
			// Sprite names come from the lowercased enum name, e.g. BossType.Special gives
			// list_boss_special and boss_special_icon.
			_background.spriteName = string.Format ("list_boss_{0}", bossType.ToString ().ToLower ());
			_mark.spriteName = string.Format ("boss_{0}_icon", bossType.ToString ().ToLower ());
			_areaName.text = _bossMeteorData.bossAreaName;
			SetUpBossData ();
			break;

		default :
			// Any other boss type falls back to the normal layout, which hides the boss root, so
			// later ticks show the fever gauge instead of the boss timer.
			SetUpAsNormal ();
			break;
		}
	}


	private void UpdatePlayerNum(bool isEnableUniqueCheer)
	{
		// ユニークエンカウント出現時　ユニークエンカウントの方が後にリリースされたので、人数を表示しない
		if (isEnableUniqueCheer)
		{
			_attackedPlayerRoot.SetActive (false);
			return;
		}

		// Without practice data the count is 0 and the counter is hidden, as it is for any count
		// of 0.
		int allyPlayerCount = _meteorPracticeData != null 
			? _meteorPracticeData.currentAllyPlayerNum 
			: 0;
	
		_attackedPlayerNum.SetNumber (allyPlayerCount);
		_attackedPlayerRoot.SetActive (allyPlayerCount > 0);
	}


	private void SetAreaImage(MeteorBossData.BossType bossType)
	{
		string assetBundleKey = string.Empty;

		switch (bossType)
		{
		case MeteorBossData.BossType.Normal :
			assetBundleKey = "map_thumb_boss_normal";
			break;

		case MeteorBossData.BossType.Special :
			assetBundleKey = "map_thumb_boss_special";
			break;

		default :
			assetBundleKey = "map_thumb_normal";
			break;
		}

		var assetInfo = AssetInfo.FromEventUniqueUIAtlas (_eventId);

		// If the event's own atlas bundle is not cached, the default meteor atlas is used instead,
		// and the sprite key chosen above is shown from whichever atlas is picked.
		if (!Beltelio.Assets.AssetBundleDatabase.IsCached (assetInfo.AssetBundleName, Beltelio.Assets.AssetBundleLoadOptions.Default)) {
			assetInfo = AssetInfo.GetDefaultMeteorUniqueUiAtlas ();
		}

		_areaImage.Show (assetInfo.AssetBundleName, 
			assetInfo.AssetName, 
			assetBundleKey);
	}


	private void UpdateUniqueCheerTime(bool isEnableUniqueCheer)
	{
		if (!isEnableUniqueCheer)
		{
			_uniqueCheerRoot.SetActive (false);
			// Clearing the cache makes the next refresh query the practice state for a cheer entry
			// again.
			_uniqueCheerData = null;
			return;
		}

		if (_uniqueCheerData != null)
		{
			_uniqueCheerRoot.SetActive (true);
			_uniqueCheerRemainTime.SetNumberFormat (_uniqueCheerData.GetRemainTimeText ());

			// The background sprite name is built by formatting the localized atlas name pattern
			// with the cheer's event id.
			_uniqueCheerBackground.UpdateSpriteName (string.Format (Localization.instance.Get ("event_unique_ui_atlas_name_format"), _uniqueCheerData.eventId),
				"practice_list_cheer");
		}
	}


	#region RefreshTime
	private void SetUpBossData()
	{
		if (_bossMeteorData == null)
		{
			_bossRemainRoot.SetActive (false);
			return;
		}

		_bossFeverGaugeRoot.SetActive (false);
		_bossRemainRoot.SetActive (true);

		_bossHitPointGauge.Setup (_bossMeteorData.remainLife, _bossMeteorData.maxLife, _bossMeteorData.maxLife, 5);
	}


	private void RefreshBossFeverGauge()
	{
		TeamEventFeverPointDetailData teamEventFeverPoint = _meteorPracticeData.teamEventFeverPoint;
		float gaugePercent = teamEventFeverPoint.percent;

		// At max level with time left, the row shows the fever's remaining time; otherwise it
		// shows the level number.
		if (teamEventFeverPoint.level == TeamEventFeverPointDetailData.Level.LevelMax && !teamEventFeverPoint.IsExpired ())
		{
			_bossAlertLevelRoot.SetActive (false);
			_bossFeverMaxRoot.SetActive (true);
			_bossFeverGaugeRemainTime.text = teamEventFeverPoint.GetRemainTimeText ();
		}
		else
		{
			_bossAlertLevelRoot.SetActive (true);
			_bossFeverMaxRoot.SetActive (false);

			// An expired max-level fever is drawn as an empty gauge, e.g. percent 0.8 at LevelMax
			// after expiry is shown as 0.
			if (teamEventFeverPoint.level == TeamEventFeverPointDetailData.Level.LevelMax)
			{
				gaugePercent = 0;
			}

			_bossAlertLevel.number = (int)_meteorPracticeData.teamEventFeverPoint.level;
		}

		_bossFeverGauge.value = gaugePercent;
		_bossFeverGaugeRoot.SetActive (true);
	}


	private void RefreshEventTime()
	{
		EventLargeData eventData = MasterDataManager.GetEvent (_eventId);
		if (eventData != null) 
		{
			_eventRemainTime.text =  DateTimeUtil.RemainingTime (eventData.endAt);
		}
	}


	private void RefreshEventCheerRemainTime()
	{
		if (_uniqueCheerData == null)
		{
			PracticeState state = PracticeService.New().GetState ();
			// Looked up only while nothing is cached, so a found entry is reused on later ticks
			// until UpdateUniqueCheerTime clears it.
			_uniqueCheerData = state.GetEnableTeamEventCheer (TeamEventCheerLargeData.Type.CardEffectAndBonusMeteorEncount, false);
		}

		bool existsUniqueCheer = _uniqueCheerData != null && _uniqueCheerData.IsEnable ();

		UpdatePlayerNum (existsUniqueCheer);
		UpdateUniqueCheerTime (existsUniqueCheer);
	}


	private void RefreshBossTime()
	{
		// Reached only when _bossMeteorData is non-null, because RefreshRemainTime checks it
		// first.
		_bossRemainTime.SetNumberFormat (_bossMeteorData.GetRemainTimeText ());
	}


	private void RefreshRemainTime()
	{
		RefreshEventTime ();
		RefreshEventCheerRemainTime ();

		// The branch follows whether the boss root is active, and each branch hides the other
		// root, so after a tick the boss timer and fever gauge are not both shown.
		if (_bossMeteorData != null && _bossRemainRoot.activeSelf)
		{
			_bossFeverGaugeRoot.SetActive (false);
			RefreshBossTime ();
		}
		else
		{
			_bossRemainRoot.SetActive (false);
			RefreshBossFeverGauge ();
		}
	}


	#endregion
}
