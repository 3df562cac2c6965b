/*
 * Shows a rival team's board with the team name, a rank for player teams, and a bonus panel that
 * is either a time-attack countdown or a normal bonus. Setup must run first, because Show and
 * RepeatCheck depend on the stored team data. Show and Hide slide the panels in and out, with
 * short gaps between panels when animated. RepeatCheck updates the countdown while the showdown is
 * in the Gaming state, switches to the fast clock clip in the last minute, and swaps the time
 * bonus for the normal bonus once time runs out. Pause and Resume handle the NPC bonus particles
 * and the clock.
 */
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using System;
using System.Collections;
using UnityEngine;

public class TeamShowdownRivalTeamInfoBoard : BaseScript
{
	[SerializeField]
	private UILabel _teamName;
	[SerializeField]
	private NumberImage _bonusRemainTime;

	[SerializeField]
	private UISprite _npcTeamNameBg;
	[SerializeField]
	private GameObject _npcTeamNameBgRoot;
	[SerializeField]
	private GameObject _normalTeamNameBgRoot;

	[SerializeField]
	private GameObject _rankRoot;
	[SerializeField]
	private NumberImage _rank;

	[SerializeField]
	private Animation _clockAnimation;
	[SerializeField]
	private ParticleSystem _npcTimeBonusEffect;

	[SerializeField]
	private GameObject _npcTimeBonus;
	[SerializeField]
	private GameObject _playerTimeBonus;

	[SerializeField]
	private SlideInOutButton _teamInfoSlide;
	[SerializeField]
	private SlideInOutButton _normalBonusSlide;
	[SerializeField]
	private SlideInOutButton _timeBonusSlide;

	private ShowdownOpponentGroupData _teamData;
	private bool _isNpcTeam;
	/// <summary>
	/// Countdown color as first seen; it is restored whenever the clock stops or returns to the
	/// normal clip.
	/// </summary>
	private Color? _bonusRemainTimeOriginColor;

	public void Setup(ShowdownOpponentGroupData teamData, bool isNpcTeam)
	{
		_teamData = teamData;
		_isNpcTeam = isNpcTeam;

		// Captured only on the first Setup, and before the null check, so later calls never
		// overwrite it with a changed color.
		if (!_bonusRemainTimeOriginColor.HasValue)
		{
			_bonusRemainTimeOriginColor = _bonusRemainTime.color;
		}

		if (_teamData == null)
		{
			Debug.LogError("_teamData is null");
			return;
		}

		_teamName.text = _teamData.opponentTeam.fullName;
		_teamName.color = isNpcTeam ? ColorUtil.HexToColor("ffffe1") : Color.white;

		_npcTimeBonus.SetActive(isNpcTeam);
		_playerTimeBonus.SetActive(!isNpcTeam);

		_rankRoot.SetActive(!_isNpcTeam);
		_normalTeamNameBgRoot.SetActive(!_isNpcTeam);
		_npcTeamNameBgRoot.SetActive(_isNpcTeam);

		_npcTeamNameBg.MakePixelPerfect();

		if (!_isNpcTeam)
		{
			var state = TeamShowdownLogic.GetState();

			var rankData = state.GetShowdownTeamRank(_teamData.opponentTeam.id);
			// Falls back to rank 5 when the team has no rank entry.
			_rank.number = rankData != null ? (int)rankData.rank : 5;
		}

		if (DateTimeUtil.Now < _teamData.timeAttackExpiredAt)
		{
			TimeSpan span = (_teamData.timeAttackExpiredAt.Subtract(DateTimeUtil.Now));
			// Only minutes and seconds are shown, so hours drop out: 1 hour 5 minutes 30 seconds
			// displays as 05:30.
			string remainText = string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
			_bonusRemainTime.SetNumberFormat(remainText);
		}
	}

	public void Show(bool useAnimation = false)
	{
		if (_teamData == null)
		{// データが決定していないので表示しない
			Debug.LogError("_teamData is null");
			return;
		}

		gameObject.SetActive(true);
		_teamInfoSlide.gameObject.SetActive(true);

		_normalBonusSlide.gameObject.SetActive(false);
		_timeBonusSlide.gameObject.SetActive(false);

		if (useAnimation)
		{
			StopCoroutine("CoShow");
			StartCoroutine("CoShow");
		}
		else
		{
			// Without animation, the bonus panel appears at once: the time bonus while the time
			// attack runs, otherwise the normal bonus.
			if (DateTimeUtil.Now < _teamData.timeAttackExpiredAt)
			{
				_timeBonusSlide.Show(true);
			}
			else
			{
				_normalBonusSlide.Show(true);
			}
		}
	}

	private IEnumerator CoShow()
	{
		_teamInfoSlide.Show();
		// The bonus panel follows the team panel 0.1 seconds later.
		yield return new WaitForSeconds(0.1f);

		if (DateTimeUtil.Now < _teamData.timeAttackExpiredAt)
		{
			_timeBonusSlide.Show();
		}
		else
		{
			_normalBonusSlide.Show();
		}
	}

	public void Hide()
	{
		StopCoroutine("CoHide");
		StartCoroutine("CoHide");
	}

	private IEnumerator CoHide()
	{
		_teamInfoSlide.Hide();
		// The bonus panels leave 0.05 seconds after the team panel, and only a panel that is
		// showing gets hidden.
		yield return new WaitForSeconds(0.05f);

		if (_normalBonusSlide.isShowing)
		{
			_normalBonusSlide.Hide();
		}
		if (_timeBonusSlide.isShowing)
		{
			_timeBonusSlide.Hide();
		}
	}

	public void RepeatCheck()
	{
		if (_bonusRemainTime == null)
		{
			return;
		}

		if (_teamData == null)
		{// データが決定していないので表示しない
			// Without data the clock is stopped and the countdown reads 00:00.
			StopUpdateTime();	
			_bonusRemainTime.SetNumberFormat("00:00");
			return;
		}

		var state = TeamShowdownLogic.GetState();
		if (state.showdownState != TeamShowdownState.ShowdownState.Gaming)
		{// バトル中でないなら終了
			StopUpdateTime();
			return;
		}

		TimeSpan span = (_teamData.timeAttackExpiredAt.Subtract(DateTimeUtil.Now));

		// More than one minute left uses the normal clip, otherwise the fast one: 90 seconds gives
		// MissionClock and 45 seconds gives MissionClockFast.
		string hurryAnimationName = span.TotalMinutes > 1 ? "MissionClock" : "MissionClockFast";
		// 再生されていないなら再生
		if (!_clockAnimation.isPlaying || !_clockAnimation.IsPlaying(hurryAnimationName))
		{	
			// Runs only when the clock is stopped or playing the other clip, so calls in between
			// do not restart the same clip.
			_clockAnimation.Play(hurryAnimationName);
			// Switching back to the normal clip restores the original countdown color.
			if (span.TotalMinutes > 1 && _bonusRemainTimeOriginColor.HasValue)
			{
				_bonusRemainTime.color = _bonusRemainTimeOriginColor.Value;
			}
		}

		// Each call while time remains keeps the time bonus panel shown and the normal panel
		// hidden.
		if (span.TotalSeconds > 0)
		{
			if (!_timeBonusSlide.gameObject.activeSelf)
			{
				_timeBonusSlide.Show();
			}

			if (_normalBonusSlide.gameObject.activeSelf)
			{
				_normalBonusSlide.Hide();
			}

			string remainTimeText = string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
			_bonusRemainTime.SetNumberFormat(remainTimeText);
		}
		else
		{
			_bonusRemainTime.SetNumberFormat("00:00");
			StopUpdateTime();

			// The panel swap happens only once; after the normal panel is active, later calls
			// leave it alone.
			if (!_normalBonusSlide.gameObject.activeSelf)
			{
				ChangeToNormalBonusTime();
			}
		}		
	}

	private void ChangeToNormalBonusTime()
	{
		StopCoroutine("CoChangeToNormalBonusTime");
		StartCoroutine("CoChangeToNormalBonusTime");
	}

	private IEnumerator CoChangeToNormalBonusTime()
	{
		_timeBonusSlide.Hide();
		// The 0.3-second gap lets the time bonus panel slide out before the normal panel comes in.
		yield return new WaitForSeconds(0.3f);

		_normalBonusSlide.Show();
	}

	public void Pause()
	{
		// Only the NPC bonus has particles; they are paused and their emission disabled so nothing
		// emits while paused.
		if (_npcTimeBonus.activeSelf && _npcTimeBonusEffect != null)
		{
			_npcTimeBonusEffect.Pause();

			var shadowEmission = _npcTimeBonusEffect.emission;
			shadowEmission.enabled = false;
		}
		StopUpdateTime();
	}

	public void Resume()
	{
		if (_npcTimeBonus.activeSelf && _npcTimeBonusEffect != null)
		{
			var shadowEmission = _npcTimeBonusEffect.emission;
			shadowEmission.enabled = true;

			// Resume restarts the particles from empty instead of continuing them; the clock is
			// not restarted here.
			_npcTimeBonusEffect.Clear();
			_npcTimeBonusEffect.Play();
		}
	}

	private void StopUpdateTime()
	{
		_clockAnimation.Stop();
		// The clock's scale is put back to one after its clip stops.
		_clockAnimation.transform.localScale = Vector3.one;
		if (_bonusRemainTimeOriginColor.HasValue)
		{
			_bonusRemainTime.color = _bonusRemainTimeOriginColor.Value;
		}		
	}
}
