/*
 * Renders one duel entry in the practice area list. SetUp picks a fever or a normal look from the
 * fever level. After that, a once-a-second RefreshRemainTime redraws the event time, the fever
 * gauge, the cheer or ally count, and the next-game badge. Init starts that repeating call, and
 * Format cancels it and clears the badge caches, so a recycled item starts clean. Every refresh
 * step reads the data object that SetUp stores.
 */
using System;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class PracticeDuelListItem : PracticeListEventAreaItem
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
	private GameObject _eventRemainTimeRoot;

	[SerializeField]
	private UILabel _eventRemainTime;

	[SerializeField]
	private GameObject _eventTermTypeRoot;

	[SerializeField]
	private UISprite _mark;

	[SerializeField]
	private GameObject _normalRoot;

	[SerializeField]
	private GameObject _feverGaugeRoot;

	[SerializeField]
	private UISlider _feverGague;

	[SerializeField]
	private GameObject _feverGagueMaxRoot;

	[SerializeField]
	private NumberImage _feverGagueRemainTime;

	[SerializeField]
	private GameObject _badgeNextGameRoot;

	[SerializeField]
	private NumberImage _badgeNextGameTime;

	[SerializeField]
	private GameObject _badgeCoundDownRoot;

	[SerializeField]
	private NumberImage _badgeCountDownTime;

	[SerializeField]
	private GameObject _badgeResultRoot;

	[SerializeField]
	private GameObject _feverRoot;

	[SerializeField]
	private NumberImage _feverRemainTime;

	[SerializeField]
	private GameObject _uniqueCheerRoot;

	[SerializeField]
	private AssetBundleSprite _uniqueCheerSprite;

	[SerializeField]
	private NumberImage _cheerRemainTime;

	/// <summary>
	/// Set by SetUp from the list parameter; every refresh method reads it.
	/// </summary>
	private DuelPracticeInfoData _duelPracticeData;

	/// <summary>
	/// Cheer found in the practice state, cached between ticks. It is cleared when it stops being
	/// enabled, so the next tick searches again.
	/// </summary>
	private TeamEventCheerDetailData _uniqueCheer;

	/// <summary>
	/// Record of read duel phases, loaded in SetUp. RefreshBadge uses it to tell whether a previous
	/// game's result has been seen.
	/// </summary>
	private ReadData _gameRecord;

	/// <summary>
	/// Last countdown and next-time text shown on the badge. The values -1 and empty mean nothing
	/// has been drawn yet, so the first real value is always written.
	/// </summary>
	private int _prevCountDownTime = -1;

	private string _prevTimeString = string.Empty;

	public PracticeDuelListItem()
		: base()
	{
	}

	public override void Init()
	{
		base.Init();
		// Unity calls RefreshRemainTime by name 0.1 seconds from now and then every second, so the
		// string must match the method name.
		InvokeRepeating("RefreshRemainTime", 0.1f, 1f);
	}

	public override void Format()
	{
		base.Format();
		// Resetting the caches makes a reused item redraw its badge even when the new values equal
		// the old ones.
		_prevCountDownTime = -1;
		_prevTimeString = string.Empty;
		CancelInvoke("RefreshRemainTime");
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		_duelPracticeData = (listItemParam.val as DuelPracticeInfoData);
		// With a parameter of another type, the item is left unconfigured and no refresh runs
		// here.
		if (_duelPracticeData == null)
		{
			UnityEngine.Debug.LogError("param is null");
			return;
		}
		_gameRecord = ReadData.Load("DuelGameRecord");
		int eventId = _duelPracticeData.eventId;
		SetEventId(eventId);
		string name;
		TeamEventFeverPointDetailData teamEventFeverPoint = _duelPracticeData.teamEventFeverPoint;
		// At the top fever level the entry shows the bonus thumbnail, the fever root and the fever
		// stage name. Below it, the entry shows the normal thumbnail, the normal root and the
		// event's master-data name.
		if (teamEventFeverPoint.GetLevel(teamEventFeverPoint.percent) == TeamEventFeverPointDetailData.Level.LevelMax)
		{
			name = "map_thumb_bonus";
			_background.spriteName = "list_map";
			_mark.spriteName = "icon_bonus";
			if (!_feverRoot.activeSelf)
			{
				_feverRoot.SetActive(value: true);
			}
			if (_normalRoot.activeSelf)
			{
				_normalRoot.SetActive(value: false);
			}
			_areaName.text = _duelPracticeData.feverStageName;
		}
		else
		{
			name = "map_thumb_normal";
			_background.spriteName = "list_map";
			_mark.spriteName = "icon_event";
			if (_feverRoot.activeSelf)
			{
				_feverRoot.SetActive(value: false);
			}
			if (!_normalRoot.activeSelf)
			{
				_normalRoot.SetActive(value: true);
			}
			EventLargeData eventLargeData = MasterDataManager.GetEvent(_eventId);
			if (eventLargeData != null)
			{
				_areaName.text = eventLargeData.name;
			}
			else
			{
				UnityEngine.Debug.Log("EventId:" + _eventId);
			}
		}
		// The thumbnail atlas comes from the event id, and the sprite within it is the name picked
		// above.
		AssetInfo assetInfo = AssetInfo.FromEventUniqueUIAtlas(eventId);
		_areaImage.Show(assetInfo.AssetBundleName, assetInfo.AssetName, name);
		// Draws the timers now instead of waiting for the first repeating tick.
		RefreshRemainTime();
	}

	private void RefreshFeverGauge()
	{
		TeamEventFeverPointDetailData teamEventFeverPoint = _duelPracticeData.teamEventFeverPoint;
		float percent = teamEventFeverPoint.percent;
		// A full gauge that has expired is drawn as empty. Percent 1 and expired gives a slider of
		// 0 with the max marker hidden, while 0.4 gives a slider of 0.4.
		if (percent == 1f && !teamEventFeverPoint.IsExpired())
		{
			_feverGagueMaxRoot.SetActive(value: true);
			_feverGagueRemainTime.SetNumberFormat(teamEventFeverPoint.GetRemainTimeText());
		}
		else
		{
			_feverGagueMaxRoot.SetActive(value: false);
			if (percent == 1f)
			{
				percent = 0f;
			}
		}
		_feverGague.value = percent;
		_feverGaugeRoot.SetActive(value: true);
	}

	private void RefreshCheerTime()
	{
		// The state is queried only while nothing is cached, so a found cheer is reused each
		// second until it lapses.
		if (_uniqueCheer == null)
		{
			PracticeState state = PracticeServiceGenerated.New().GetState();
			_uniqueCheer = state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.CardEffectAndBattlePointUp, ignoreExpiredAt: false);
		}
		// An active cheer replaces the ally count with the event's cheer sprite and its remaining
		// time. Otherwise the ally count shows, and only when it is above zero.
		if (_uniqueCheer != null && _uniqueCheer.IsEnable())
		{
			_attackedPlayerRoot.SetActive(value: false);
			_uniqueCheerRoot.SetActive(value: true);
			// The atlas name comes from a localized format string filled with the cheer's event
			// id.
			_uniqueCheerSprite.UpdateSpriteName(string.Format(Localization.instance.Get("event_unique_ui_atlas_name_format"), _uniqueCheer.eventId), "practice_list_cheer");
			_cheerRemainTime.SetNumberFormat(_uniqueCheer.GetRemainTimeText());
		}
		else
		{
			_uniqueCheerRoot.SetActive(value: false);
			_attackedPlayerRoot.SetActive(value: true);
			_uniqueCheer = null;
			_attackedPlayerRoot.SetActive(value: true);
			_uniqueCheerRoot.SetActive(value: false);
			int currentAllyPlayerNum = _duelPracticeData.currentAllyPlayerNum;
			_attackedPlayerNumber.SetNumber(currentAllyPlayerNum);
			_attackedPlayerRoot.SetActive(currentAllyPlayerNum > 0);
		}
	}

	private void RefreshFeverRemainTime()
	{
		TeamEventFeverPointDetailData teamEventFeverPoint = _duelPracticeData.teamEventFeverPoint;
		_feverRemainTime.SetNumberFormat(teamEventFeverPoint.GetRemainTimeText());
	}

	private void RefreshEventTime()
	{
		EventLargeData eventData = MasterDataManager.GetEvent(_eventId);
		// Takes the latest end among the Open terms, starting from DateTime ticks 0; terms ending
		// at 10:00 and 12:00 give 12:00.
		var terms = MasterDataManager.GetEventTerms(_eventId, EventTermLargeData.TermType.Open);
		if (terms.Count > 0)
		{
			var end = new DateTime(0);
			for (int i = 0; i < terms.Count; i++)
			{
				if (end <= terms[i].endAt)
				{
					end = terms[i].endAt;
				}
			}
			// Once every Open term has ended, the remaining-time root is hidden. The term-type
			// root shows only if the current open term is an Epilogue.
			if (end <= Beltelio.Util.DateTimeUtil.Now)
			{
				var epilogueTerm = eventData.GetOpenTermData();
				if (epilogueTerm != null && epilogueTerm.termType == EventTermLargeData.TermType.Epilogue)
				{
					_eventTermTypeRoot.SetActive(true);
				}
				else
				{
					_eventTermTypeRoot.SetActive(false);
				}
				_eventRemainTimeRoot.SetActive(false);
			}
			else
			{
				_eventRemainTime.text = Beltelio.Util.DateTimeUtil.RemainingTime(end);
			}
		}
		else if (eventData != null && terms.Count == 0)
		{
			// Without Open terms, the countdown runs to the event's own end time.
			_eventRemainTime.text = Beltelio.Util.DateTimeUtil.RemainingTime(eventData.endAt);
		}
		else
		{
			UnityEngine.Debug.Log($"event: {_eventId} is null");
		}
	}

	private void RefreshBadge()
	{
		// Badge priority: first an unread result of a forced-play previous game, then a running
		// countdown to the next game, then the next game's start time, else no badge.
		DuelGameMinimumData previousSpecialData = this._duelPracticeData.previousDuelGame;
		DuelGameMinimumData nextData = this._duelPracticeData.nextDuelGame;
		if (previousSpecialData != null && previousSpecialData.IsForcePlay() && _gameRecord != null && !_gameRecord.HasRead(previousSpecialData.phaseData.phase))
		{
			_badgeResultRoot.SetActive(value: true);
			_badgeCoundDownRoot.SetActive(value: false);
			_badgeNextGameRoot.SetActive(value: false);
		}
		else if (nextData != null && nextData.IsStartCountDown())
		{
			_badgeResultRoot.SetActive(value: false);
			_badgeCoundDownRoot.SetActive(value: true);
			_badgeNextGameRoot.SetActive(value: false);
			int countDown = nextData.GetCountDownTime();
			// The NumberImage is rewritten only when the shown value changes.
			if (_prevCountDownTime != countDown)
			{
				_prevCountDownTime = countDown;
				_badgeCountDownTime.SetNumber(countDown);
			}
		}
		else if (nextData != null)
		{
			_badgeResultRoot.SetActive(value: false);
			_badgeCoundDownRoot.SetActive(value: false);
			_badgeNextGameRoot.SetActive(value: true);
			string nextTime = nextData.GetPlayAtText();
			if (_prevTimeString != nextTime)
			{
				_prevTimeString = nextTime;
				_badgeNextGameTime.SetNumberFormat(nextTime);
			}
		}
		else
		{
			_badgeResultRoot.SetActive(value: false);
			_badgeCoundDownRoot.SetActive(value: false);
			_badgeNextGameRoot.SetActive(value: false);
		}
	}

	private void RefreshRemainTime()
	{
		// The fever steps run only when fever data exists; the cheer and badge always refresh.
		RefreshEventTime();
		TeamEventFeverPointDetailData teamEventFeverPoint = _duelPracticeData.teamEventFeverPoint;
		if (teamEventFeverPoint != null)
		{
			RefreshFeverRemainTime();
			RefreshFeverGauge();
		}
		RefreshCheerTime();
		RefreshBadge();
	}
}
