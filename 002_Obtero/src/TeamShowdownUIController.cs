/*
 * Builds and refreshes the team showdown HUD from the shared showdown state. It covers rank, team
 * battle points, the teamwork gauge or teamwork-time display, NPC warning, rival and ranking
 * boards, start button, amulet switch, stamina, teammate count and event cheer. Setup does the
 * full initialisation. OnStateUpdated and RepeatCheck refresh smaller sets, and Pause and Resume
 * freeze and restart the animated parts. A counter lets several callers share one blocking shield.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Logic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class TeamShowdownUIController : BaseScript
{
	[SerializeField] private ColorObject  _alphaShield = null;

	[SerializeField] private NumberImage _teamRankNumber = null;
	[SerializeField] private ParticleSystem _teamRankEffect = null;
	[SerializeField] private new Animation _teamRankAnimation = null;
	/// <summary>
	/// Write-only; it sets the displayed number without touching the rank effect.
	/// </summary>
	public long dailyTeamRank { set {
		if (_teamRankNumber != null) {
			_teamRankNumber.number = value;
		}
	}}

	[SerializeField] private NumberImageTweener _teamBpNumber = null;
	[SerializeField] private UISprite[] _teamBpChangeColors = null;
	[SerializeField] private SparkEffect _teamBpNumberSpark = null;

	[SerializeField] private TeamShowdownTeamworkPointGauge _teamworkGauge = null;
	[SerializeField] private TeamShowdownTeamworkTimeDisplay _teamworkTimeDisplay = null;
	[SerializeField] private RemainingTimeViewer _npcTeamWarning = null;

	[SerializeField] private TeamShowdownTeamRankingBoard _teamRankingBoard = null;
	private TeamShowdownTeamRankingBoard teamRankingBoard { get { return _teamRankingBoard; } }
	[SerializeField] private TeamShowdownRivalTeamInfoBoard _rivalTeamInfoBoard = null;
	public TeamShowdownRivalTeamInfoBoard rivalTeamInfoBoard { get { return _rivalTeamInfoBoard; } }

	[SerializeField] private UILabel _teammateNumber = null;
	[SerializeField] private EventCheerViewer _eventCheerViewer = null;
	public EventCheerViewer eventCheerViewer { get { return _eventCheerViewer; } }

	[SerializeField] private UISprite _abilityIcon = null;
	[SerializeField] private TeamShowdownStartButton _startButton = null;
	[SerializeField] private PhysicalBar _physicGauge = null;
	[SerializeField] private NumberImage _chanceAmuletNumber = null;
	[SerializeField] private TeamShowdownPlayerInfoDisplay _playerInfoDisplay = null;
	public TeamShowdownPlayerInfoDisplay playerInfoDisplay {
		get { return _playerInfoDisplay;}
	}
	[SerializeField] private TeamShowdownRivalInfoDisplay _rivalInfoDisplay = null;
	public TeamShowdownRivalInfoDisplay rivalInfoDisplay {
		get { return _rivalInfoDisplay; }
	}

	[SerializeField] private GameObject[] _teamworkTimeEffects = null;
	[SerializeField] private GameObject[] _teamworkTimeDisableObjs = null;
	public bool isShowingTeamworkTimeUI { get; private set; }

	[SerializeField] private UISpriteAnimation[] _pauseSpriteAnimations = null;
	[SerializeField] private AmuletSwitcher _amuletSwitcher = null;

	public override void Init() {
		base.Init ();
		_npcTeamWarning.Hide (true);
		_eventCheerViewer.Hide (true);
	}

	public void Setup(TeamShowdownController showdownController) {
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		var teamDailyRanking = state.teamDailyRanking;
		// With no ranking, 5 is shown. The effect runs only for ranks 1 to 3, so rank 2 turns it
		// on and the fallback 5 leaves it off.
		_teamRankNumber.number = (teamDailyRanking != null ? teamDailyRanking.rank : 5);
		_teamRankEffect.gameObject.SetActive (_teamRankNumber.number <= 3);

		_teamBpNumber.Stop ();
		_teamBpNumber.number = state.GetTeamBattlePointForDisplay();

		// Picks one of the two mutually exclusive layouts.
		if (state.IsTeamworkTime()) {
			SetTeamworkTimeUI();
		} else {
			SetNotTeamworkTimeUI();
		}

		// NPCチーム警告
		CheckNpcTeamWarning (true);

		// 順位表
		_teamRankingBoard.gameObject.SetActive (false);
		// The ranking board starts hidden, and the rival board is set up but shown without
		// animation argument true.
		_rivalTeamInfoBoard.Setup(state.opponentGroupData, state.isNpcTeam);
		_rivalTeamInfoBoard.Show(false);

		_startButton.Setup (state.needPhysical);
		// アミュレットスイッチャー
		if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Amulet_Switch_Showdown)) {
			_amuletSwitcher.gameObject.SetActive(true);
			// The switcher is keyed by the event id, or by the fixed fallback name when there is
			// none. Toggling it writes the choice back into the state.
			_amuletSwitcher.Initialize (state.eventId.HasValue ? state.eventId.Value.ToString() : "team_showdown", (isAmuletEnabled) => {
				state.IsAmuletEnabled = isAmuletEnabled;
			});
		} else {
			_amuletSwitcher.gameObject.SetActive(false);
		}

		// Updates
		UpdatePhysical ();
		UpdateTeammateCount ();
		UpdateAbilitySelectButtonIcon ();

		UpdateChanceAmuletAmount ();

		CheckUserExpUpCard();
		UpdateTeamEventCheer (true);

		// Alpha Shield
		_alphaShieldDisplayCount = 0;
		// Resets the shield counter so earlier Show calls no longer keep it visible.
		_alphaShield.gameObject.SetActive (false);
	}

	/// <summary>
	/// Forced calls always apply Setup and Show or Hide. Otherwise the panel is shown only when
	/// hidden and not sliding, and hidden only when shown or sliding, so periodic calls do not
	/// restart the slide.
	/// </summary>
	private void CheckNpcTeamWarning(bool force = false) {
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		var npcTeamWarningTime = state.GetNcpTeamWarningTime ();
		if (npcTeamWarningTime != null) {
			if (force || (!_npcTeamWarning.isShow && !_npcTeamWarning.slideInOut.isTweenShowing)) {
				_npcTeamWarning.Setup (npcTeamWarningTime.expiredAt);
				_npcTeamWarning.Show (force);
			}
		} else {
			if (force || (_npcTeamWarning.isShow || _npcTeamWarning.slideInOut.isTweenShowing)) {
				_npcTeamWarning.Hide (force);
			}
		}
	}

	public void OnStateUpdated() {
		UpdateTeamEventCheer ();

		UpdateTeammateCount ();
		UpdateChanceAmuletAmount ();
	}

	public void UpdateDisplayTeamBattlePoint(bool useAnimation = true) {
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		var newTeamBpDisplay = state.GetTeamBattlePointForDisplay();

		// The spark is started only when idle, so rapid updates do not restart it.
		if (useAnimation) {
			_teamBpNumber.TweenTo (newTeamBpDisplay, 0.3f, Holoville.HOTween.EaseType.Linear, NumberImageTweener.ResetType.Complete);

			if (!_teamBpNumberSpark.isPlaying) {
				_teamBpNumberSpark.Play ();
			}
		} else {
			_teamBpNumber.Stop();
			_teamBpNumber.number = newTeamBpDisplay;
		}
	}

	public void UpdateDisplayTeamworkPoint(bool useAnimation = true) {
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		var newTeamworkPoint = state.GetTeamworkPointForDisplay();

		// Animation and sound play only for a positive point. Otherwise any tween is stopped and
		// the value is set directly.
		if (useAnimation == true && newTeamworkPoint > 0) {
			Beltelio.Singleton<SoundManager>.Instance.PlaySE (SeId.GetCoinS);
			_teamworkGauge.ChangeTo (newTeamworkPoint);
		} else {
			_teamworkGauge.Stop ();
			_teamworkGauge.SetPoint (newTeamworkPoint);
		}
	}

	public void UpdateAbilitySelectButtonIcon() {
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		// Without an ability, the previous sprite is left unchanged.
		if (state.abilityType.HasValue) {
			_abilityIcon.spriteName = SpriteNameUtil.GetAbilityIcon (state.abilityType.Value);
			_abilityIcon.MakePixelPerfect ();
		}
	}

	private void UpdateTeammateCount() {
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		// Fills the localized format string with the count from GetShowdownAllies(false).
		int playerNum = state.GetShowdownAllies(false).Count;
		string text = Localization.instance.Get ("showndown_number_of_playing_teammate");
		_teammateNumber.text = string.Format (text, playerNum);
	}

	public void UpdateChanceAmuletAmount() {
		TeamShowdownState state = TeamShowdownLogic.GetState ();
		_chanceAmuletNumber.number = state.GetChanceAmuletAmount ();
	}

	public void ShowTeamRankingBoard() {
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		int? myIndex = null;

		// myIndex stays null when the user, team or rankings are missing. FindIndex yields -1 when
		// the team is not listed.
		if (Obtero.Models.Data.MyUserData.Instance != null && Obtero.Models.Data.MyUserData.Instance.team != null && state.teamDailyRankings != null) {
			myIndex = state.teamDailyRankings.FindIndex (x => x.team.id == Obtero.Models.Data.MyUserData.Instance.team.id);
		}
		_teamRankingBoard.Setup (state.teamDailyRankings, myIndex);
		_teamRankingBoard.SetActive (true);
		_teamRankingBoard.SlideIn();
	}

	public void HideTeamRankingBoard() {
		// The board is deactivated only after the slide-out finishes.
		_teamRankingBoard.SlideOut(() => {
			_teamRankingBoard.SetActive(false);
		});
	}

	public void UpdatePhysical() {
		MyUserData userData = MyUserData.Instance;
		_physicGauge.Set (userData.physical, userData.maxPhysical);
	}

	/// <summary>
	/// Marks the teamwork-time layout, recolours the battle point background, swaps the gauge for
	/// the time display and turns the start button effect on.
	/// </summary>
	public void SetTeamworkTimeUI() {
		isShowingTeamworkTimeUI = true;
		SetTeamBpBackgroundColor ("ff4400");

		_teamworkTimeDisplay.gameObject.SetActive (true);
		_teamworkTimeDisplay.UpdateRemainTime ();
		_teamworkGauge.gameObject.SetActive (false);

		_startButton.PlayEffect (true);

		SetTeamworkTimeObjects(true);
	}

	public void SetNotTeamworkTimeUI() {
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		isShowingTeamworkTimeUI = false;
		SetTeamBpBackgroundColor ("0077ff");

		// The gauge is set up again from the state on each switch back, restoring its maximum and
		// point.
		_teamworkGauge.Setup (state.teamworkPoint);

		_teamworkGauge.gameObject.SetActive (true);
		_teamworkTimeDisplay.gameObject.SetActive (false);

		_startButton.PlayEffect (false);

		SetTeamworkTimeObjects(false);
	}

	/// <summary>
	/// Effect objects mirror the flag and disable-objects take its inverse; null entries are
	/// skipped.
	/// </summary>
	private void SetTeamworkTimeObjects(bool isTeamworkTime) {
		foreach (var effectObject in _teamworkTimeEffects) {
			if (effectObject != null) {
				effectObject.SetActive (isTeamworkTime);
			}
		}
		foreach (var disableObject in _teamworkTimeDisableObjs) {
			if (disableObject != null) {
				disableObject.SetActive (!isTeamworkTime);
			}
		}
	}

	private void SetTeamBpBackgroundColor(string colorCode) {
		foreach (var item in _teamBpChangeColors) {
			if (item == null) {
				continue;
			}
			item.color = Beltelio.Util.ColorUtil.HexToColor (colorCode);
			// Alpha is set after the colour, so every recoloured sprite ends at 0.8 whatever the
			// hex value gives.
			item.alpha = 0.8f;
		}
	}

	// 定期処理 
	public void RepeatCheck() {
		// Periodic refresh. The remaining time is updated only while the teamwork-time display is
		// active.
		CheckNpcTeamWarning ();
		CheckUserExpUpCard ();
		_rivalTeamInfoBoard.RepeatCheck ();

		UpdateTeammateCount ();
		UpdatePhysical ();

		if (_teamworkTimeDisplay.gameObject.activeSelf) {
			_teamworkTimeDisplay.UpdateRemainTime ();
		}
	}

	public void CheckUserExpUpCard() {
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		var target = state.userExperienceImprovement;
		var showIcon = target != null;

		_rivalInfoDisplay.ShowExpUpIcon(showIcon);
	}

	public void UpdateTeamEventCheer(bool force = false) {
		TeamShowdownState state = TeamShowdownLogic.GetState ();

		var hasEventCheer = state.HasEventCheer (false);
		// When no cheer exists and the viewer is showing or sliding, it is hidden and the method
		// returns. A hidden viewer still falls through to Setup.
		if (!hasEventCheer) {
			if (_eventCheerViewer.isShow || _eventCheerViewer.slideInOut.isTweenShowing) {
				_eventCheerViewer.Hide (false);
				return;
			}
		}
		// Read before Setup overwrites it, so a changed expiry can be detected.
		var prevExpiredAt = _eventCheerViewer.expiredAt;
		_eventCheerViewer.Setup (state.teamEventCheer);
		if (hasEventCheer) {
			if (!_eventCheerViewer.isShow) {
				_eventCheerViewer.Show (force);
			} else if (prevExpiredAt.HasValue && prevExpiredAt.Value != state.teamEventCheer.expiredAt) {
				_eventCheerViewer.ChangeRemainingTime ();
			}
		}
	}

	// ポーズおよびLeaveBattle.
	public void Pause() {
		// Resume restarts the same set of components.
		_npcTeamWarning.Pause ();
		_teamRankAnimation.Stop();
		_teamRankEffect.Pause ();
		_rivalTeamInfoBoard.Pause ();
		_eventCheerViewer.Pause ();

		EnableSpriteAnimations (false);
	}

	public void Resume() {
		_npcTeamWarning.Resume ();
		_teamRankAnimation.Play();
		_teamRankEffect.Play ();
		_rivalTeamInfoBoard.Resume ();
		_eventCheerViewer.Resume ();

		EnableSpriteAnimations (true);
	}

	/// <summary>
	/// Null array or null entries are skipped.
	/// </summary>
	private void EnableSpriteAnimations(bool isEnable) {
		if (_pauseSpriteAnimations != null) {
			foreach (UISpriteAnimation animation in _pauseSpriteAnimations) {
				if (animation != null) {
					animation.enabled = isEnable;
				}
			}
		}
	}

	// ブロックする奴
	private int _alphaShieldDisplayCount = 0;
	/// <summary>
	/// Each call raises the counter and restarts the fade from transparent to 0.8 over 0.3 seconds.
	/// </summary>
	public void ShowAlphaShield() {
		_alphaShieldDisplayCount++;

		_alphaShield.alpha = 0.0f;
		_alphaShield.ChangeAlpha (0.8f, 0.3f);
		_alphaShield.gameObject.SetActive (true);
	}

	public void HideAlphaShield() {
		_alphaShieldDisplayCount--;
		// The shield hides only when every Show has been matched. For example, Show, Show, Hide
		// leaves the count at 1 and the shield visible. A surplus Hide clamps the count to 0.
		if (_alphaShieldDisplayCount > 0) {
			return;
		} else if (_alphaShieldDisplayCount < 0) {
			_alphaShieldDisplayCount = 0;
		}

		_alphaShield.ChangeAlpha (0.0f, 0.3f, () => {
			// A Show during the fade-out raises the count, so the object stays active.
			if (_alphaShieldDisplayCount == 0 && _alphaShield.gameObject != null) {
				_alphaShield.gameObject.SetActive(false);
			}
		});
	}

	/// <summary>
	/// The effect argument defaults to false, so calls that omit it turn the start button effect
	/// off.
	/// </summary>
	public void CanTapStartButton(bool canTap, bool isTeamwork = false) {
		_startButton.CanTap (canTap);
		_startButton.PlayEffect (isTeamwork);
	}

	public bool IsAmuletEnabled() {
		return _amuletSwitcher.isOn;
	}

	public void SwitchAmulet() {
		_amuletSwitcher.Switch();
	}
}
