/*
 * Renders the team corps entry in the practice area list in one of two looks. The boss view
 * appears while the raid enemy still has life and shows an HP gauge, level and boss time; the
 * normal view shows the event name. SetUp picks the look and thumbnail once. After that, a
 * repeating RefreshRemainTime, started in Init and cancelled in Format, updates the event end time
 * and either the boss timer or the hunting-time and fever display.
 */
using System;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class PracticeTeamCorpsListItem : PracticeListEventAreaItem
{
	[SerializeField]
	private UISprite _background;

	[SerializeField]
	private UISprite _areaImage;

	[SerializeField]
	private UILabel _areaName;

	[SerializeField]
	private GameObject _attackedPlayerRoot;

	[SerializeField]
	private NumberImage _attackedPlayerNumber;

	[SerializeField]
	private UILabel _eventRemainTime;

	[SerializeField]
	private UISprite _mark;

	[SerializeField]
	private GameObject _normalRoot;

	[SerializeField]
	private GameObject _bossFeverRoot;

	[SerializeField]
	private UISlider _bossFeverGague;

	[SerializeField]
	private GameObject _bossFeverMaxRoot;

	[SerializeField]
	private NumberImage _bossFeverRemainTime;

	[SerializeField]
	private GameObject _huntTimeRoot;

	[SerializeField]
	private NumberImage _huntRemainTime;

	[SerializeField]
	private GameObject _bossRoot;

	[SerializeField]
	private NumberImage _levelNumber;

	[SerializeField]
	private MiniGameHitPointMultiLayerGauge _hpSlider;

	[SerializeField]
	private NumberImage _bossRemainTime;

	private CorpsPracticeData _corpsPracticeData;

	/// <summary>
	/// Raid enemy from the practice data; its remaining life decides the view, both in SetUp and on
	/// every tick.
	/// </summary>
	private TeamCorpsRaidEnemyData _bossData;

	/// <summary>
	/// Cached hunting-time cheer. It is cleared when it stops being enabled, so the next tick
	/// searches again.
	/// </summary>
	private TeamEventCheerDetailData _bossHuntTimeData;

	public PracticeTeamCorpsListItem()
		: base()
	{
	}

	public override void Init()
	{
		base.Init();
		InvokeRepeating("RefreshRemainTime", 0.1f, 1f);
	}

	public override void Format()
	{
		base.Format();
		CancelInvoke("RefreshRemainTime");
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		_corpsPracticeData = (listItemParam.val as CorpsPracticeData);
		if (_corpsPracticeData == null)
		{
			UnityEngine.Debug.LogError("param is null");
			return;
		}
		int eventId = _corpsPracticeData.eventId;
		SetEventId(eventId);
		_bossData = _corpsPracticeData.teamCorpsRaidEnemy;
		string name;
		// A boss with zero life is shown as if there were no boss, with normal sprites and the
		// "map_thumb_0" thumbnail.
		if (_bossData != null && _bossData.remainLife > 0)
		{
			SetUpAsBossAppared();
			name = SpriteNameUtil.GetTeamCorpsBossFace(_bossData);
		}
		else
		{
			SetUpAsNormal();
			name = "map_thumb_0";
		}
		AssetInfo assetInfo = AssetInfo.FromPracticeCorpsStageThumb(eventId);
		_areaImage.Show(assetInfo.AssetBundleName, assetInfo.AssetName, name);
		// The ally count is set only here, not per tick, and is hidden when zero.
		int currentAllyPlayerNum = _corpsPracticeData.currentAllyPlayerNum;
		_attackedPlayerNumber.SetNumber(currentAllyPlayerNum);
		_attackedPlayerRoot.SetActive(currentAllyPlayerNum > 0);
		RefreshRemainTime();
	}

	private void SetUpAsBossAppared()
	{
		_background.spriteName = "list_base";
		_mark.spriteName = "icon_event_raid";
		_areaName.text = Localization.instance.Get("practice_list_team_corps_boss_name");
		// The gauge's total is the life of the strongest level for this enemy type. Without level
		// data it logs an error and falls back to int.MaxValue.
		CorpsEnemyLevelData strongestCorpsEnemy = MasterDataManager.GetStrongestCorpsEnemy(_eventId, _bossData.enemyData.type);
		int totalMaxHitPoints = int.MaxValue;
		if (strongestCorpsEnemy != null)
		{
			totalMaxHitPoints = strongestCorpsEnemy.life;
		}
		else
		{
			UnityEngine.Debug.LogError("no level data");
		}
		// Passes the boss's remaining life, its max life, that total and 5 to the layered gauge.
		_hpSlider.Setup(_bossData.remainLife, _bossData.maxLife, totalMaxHitPoints, 5);
		_levelNumber.number = _bossData.level;
		_bossRoot.SetActive(value: true);
	}

	private void SetUpAsNormal()
	{
		_background.spriteName = "list_map";
		_mark.spriteName = "icon_event";
		EventLargeData eventLargeData = MasterDataManager.GetEvent(_eventId);
		// The name comes from master data for the event id set in SetUp.
		_areaName.text = eventLargeData.name;
		_normalRoot.SetActive(value: true);
	}

	private void RefreshBossHuntTime()
	{
		if (_bossHuntTimeData == null)
		{
			PracticeState state = PracticeServiceGenerated.New().GetState();
			_bossHuntTimeData = state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.BossHuntingTime);
		}
		// Active hunting time hides the fever gauge and shows its own countdown. Otherwise the
		// hunt timer is hidden and the fever gauge is drawn instead.
		if (_bossHuntTimeData != null && _bossHuntTimeData.IsEnable())
		{
			_bossFeverRoot.SetActive(value: false);
			_huntTimeRoot.SetActive(value: true);
			_huntRemainTime.SetNumberFormat(_bossHuntTimeData.GetRemainTimeText());
		}
		else
		{
			_huntTimeRoot.SetActive(value: false);
			_bossHuntTimeData = null;
			RefreshFeverGauge();
		}
	}

	private void RefreshFeverGauge()
	{
		TeamEventFeverPointDetailData teamEventFeverPoint = _corpsPracticeData.teamEventFeverPoint;
		float percent = teamEventFeverPoint.percent;
		// A full gauge that has expired drops to 0 with the max marker hidden. An unexpired full
		// gauge keeps 1 and shows its remaining time.
		if (percent == 1f && !teamEventFeverPoint.IsExpired())
		{
			_bossFeverMaxRoot.SetActive(value: true);
			_bossFeverRemainTime.SetNumberFormat(teamEventFeverPoint.GetRemainTimeText());
		}
		else
		{
			_bossFeverMaxRoot.SetActive(value: false);
			if (percent == 1f)
			{
				percent = 0f;
			}
		}
		_bossFeverGague.value = percent;
		_bossFeverRoot.SetActive(value: true);
	}

	private void RefreshBossRemainTime()
	{
		_bossRemainTime.SetNumberFormat(_bossData.GetRemainTimeText());
	}

	private void RefreshEventTime()
	{
		// Counts down to the event's end time only; no term data is read here.
		EventLargeData eventLargeData = MasterDataManager.GetEvent(_eventId);
		if (eventLargeData != null)
		{
			_eventRemainTime.text = Beltelio.Util.DateTimeUtil.RemainingTime(eventLargeData.endAt);
		}
		else
		{
			UnityEngine.Debug.Log($"event: {_eventId} is null");
		}
	}

	private void RefreshRemainTime()
	{
		RefreshEventTime();
		// _bossData is the raw enemy data, so a boss with no life left is treated as the normal view
		// and shows hunt time or fever.
		if (_bossData != null && _bossData.remainLife > 0)
		{
			RefreshBossRemainTime();
		}
		else
		{
			RefreshBossHuntTime();
		}
	}
}
