/*
 * Drives the enemy hit-point gauge of raid-style mini-games. Setup reads the remaining life and
 * name from the state of the current event type and places the sliding panel; it also shows an
 * over-damage counter when life is already at or below zero. Add plays the hit effects and then
 * either tweens the gauge through the base class or, once the gauge is empty, only grows the
 * over-damage number. OnPointTweenUpdate switches that counter on when a tween crosses zero, and
 * GetLargestHitPoint supplies the gauge maximum from master data.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Service;
using static Obtero.Const;
using System;
using Obtero.Common;
using UnityEngine;

/// <summary>
/// ミニゲーム用ゲージ.
/// </summary>
public class MiniGameHitPointGauge : MiniGameHitPointMultiLayerGauge
{
	[SerializeField]
	protected SparkEffect _spark;

	[SerializeField]
	protected MotionObject _motion;

	[SerializeField]
	protected SlideInOutObject _slide;

	[SerializeField]
	protected UILabel _nameLabel;

	[SerializeField]
	protected Transform _overDamageTxt;

	[SerializeField]
	protected MiniGamePointObject _overDamagePointObject;

	/// <summary>
	/// Hitpoint.
	/// </summary>
	protected MiniGameHitPointGaugeBase.HitpointParam _param;

	/// <summary>
	/// SEを再生するかどうか
	/// </summary>
	[System.NonSerialized]
	public bool isSEEnabled = true;

	/// <summary>
	/// Awake.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		// SlideIn is called with its flag set and the slide is then hidden; Show reactivates it
		// before sliding in.
		if (_slide != null)
		{
			_slide.SlideIn(true);
			_slide.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	public override void Setup()
	{
		base.Setup();
		MiniGameState miniGameState = MiniGameHelper.GetMiniGameState();
		// With no mini-game state these defaults stay, so the gauge starts at zero life with an
		// empty name and shows an over-damage counter of 0.
		int remainLife = 0;
		string name = string.Empty;
		bool placeSlide = true;
		// ミニゲーム情報が存在している時..
		if (miniGameState != null && miniGameState.miniGame != null)
		{
			// ミニゲーム種類に応じて、残りライフと名前情報を取得しておく.
			switch (miniGameState.miniGame.eventMinigameType)
			{
			case EventMinigameType.SingleRaid:
				{
					PracticeState practiceState = PracticeRaidServiceGenerated.New().GetState();
					remainLife = practiceState.raidInfo.userRaid.remainLife;
					name = practiceState.raidInfo.userRaid.raidData.name;
					if (miniGameState.miniGame.miniGameType == MinigameType.Knock)
					{
						placeSlide = false;
					}
					break;
				}
			case EventMinigameType.TeamMultiRaid:
				{
					RaidTeamState raidTeamState = RaidTeamServiceGenerated.New().GetState();
					remainLife = raidTeamState.teamMultiRaid.remainLife;
					name = raidTeamState.teamMultiRaid.multiRaid.name;
					if (miniGameState.miniGame.miniGameType == MinigameType.Knock)
					{
						placeSlide = false;
					}
					break;
				}
			case EventMinigameType.Fishing:
				{
					FishingState fishingState = RaidFishingServiceGenerated.New().GetState();
					remainLife = fishingState.userFishingRaid.remainLife;
					name = fishingState.userFishingRaid.fishingRaidData.name;
					placeSlide = false;
					break;
				}
			case EventMinigameType.TeamShowdown:
				{
					TeamShowdownState opponent = TeamShowdownLogic.GetState();
					// A human rival takes precedence; otherwise the NPC-id rival data is used.
					if (opponent.teamShowdownInfo.rivalData != null)
					{
						remainLife = opponent.teamShowdownInfo.rivalData.remainLife;
						name = opponent.teamShowdownInfo.rivalData.name;
					}
					else
					{
						remainLife = opponent.teamShowdownInfo.npcIdRivaldata.remainLife;
						name = opponent.teamShowdownInfo.npcIdRivaldata.name;
					}
					placeSlide = true;
					break;
				}
			case EventMinigameType.Corps:
				{
					CorpsState corpsState = CorpsLogic.GetState();
					remainLife = corpsState.corpsInfo.teamCorpsRaidEnemy.remainLife;
					name = corpsState.corpsInfo.teamCorpsRaidEnemy.name;
					placeSlide = false;
					break;
				}
			case EventMinigameType.Duel:
				{
					DuelState duelState = DuelLogic.GetState();
					remainLife = duelState.duelInfo.userRival.remainLife;
					name = duelState.duelInfo.userRival.name;
					break;
				}
			}
			if (placeSlide)
			{
				// Wide screens put the panel at y = 500 and every other screen type at y = 270; it
				// slides out to x = 760 and in to x = 5.
				switch (Obtero.Const.GetScreenType(miniGameState.miniGame.eventMinigameType))
				{
				default:
					_slide.transform.localPosition = new Vector3(5f, 270f, 0f);
					_slide.Setup(new Vector3(760f, 270f, 0f), new Vector3(5f, 270f, 0f));
					break;
				case MiniGameScene.Screen.Wide:
					_slide.transform.localPosition = new Vector3(5f, 500f, 0f);
					_slide.Setup(new Vector3(760f, 500f, 0f), new Vector3(5f, 500f, 0f));
					break;
				}
			}
		}
		_motion.Setup();
		_nameLabel.text = name;
		// Except in Knock games the pending actionPoint is taken off first, e.g. 100 life with 130
		// action points leaves -30.
		if (miniGameState != null && miniGameState.miniGame != null && miniGameState.miniGame.miniGameType != MinigameType.Knock)
		{
			remainLife -= miniGameState.miniGame.actionPoint;
		}
		_realPoint = remainLife;
		currentPoint = remainLife;
		// At zero or below the slider is emptied and the counter shows the excess as a positive
		// number, e.g. -30 shows 30.
		if (_realPoint <= 0)
		{
			_overDamageTxt.gameObject.SetActive(true);
			_overDamagePointObject.gameObject.SetActive(true);
			long number = Math.Abs(_realPoint);
			_overDamagePointObject.Setup(number);
			_hpSlider.value = 0f;
		}
		else
		{
			_overDamageTxt.gameObject.SetActive(false);
			_overDamagePointObject.gameObject.SetActive(false);
		}
		if (avatarFaceIcon != null)
		{
			avatarFaceIcon.gameObject.SetActive(false);
		}
		// The slow gauge is synced to the main slider after it may have been emptied above.
		SetSlowGaugeValue(_hpSlider.value);
	}

	/// <summary>
	/// スライドのセットアップ.
	/// </summary>
	/// <param name="slideOutPosition">アウト時ポジ.</param>
	/// <param name="slideInPosition">イン時ポジ.</param>
	public void SetupSilde(Vector3 slideOutPosition, Vector3 slideInPosition)
	{
		// Puts the panel at its in position, as Setup does, and prepares the shake motion again.
		_slide.transform.localPosition = slideInPosition;
		_slide.Setup(slideOutPosition, slideInPosition);
		_motion.Setup();
	}

	/// <summary>
	/// 最大ヒットポイントを取得.
	/// </summary>
	/// <returns>最大ヒットポイント.</returns>
	protected override int GetLargestHitPoint()
	{
		// A largestHitPoint value that has already been set overrides every lookup.
		if (largestHitPoint.HasValue)
		{
			return largestHitPoint.Value;
		}
		RaidBaseData raidBaseData = null;
		MiniGameState state = MiniGameHelper.GetMiniGameState();
		if (state != null && state.miniGame != null)
		{
			switch (state.miniGame.eventMinigameType)
			{
			case EventMinigameType.SingleRaid:
				// eventId must have a value here; the raid cases reach the raidBaseData check
				// below, while the other cases return the life directly.
				raidBaseData = MasterDataManager.GetStrongestRaid(state.eventId.Value);
				break;
			case EventMinigameType.TeamMultiRaid:
				raidBaseData = MasterDataManager.GetStrongestMultiRaid(state.eventId.Value);
				break;
			case EventMinigameType.TeamShowdown:
			{
				TeamShowdownState teamShowdownState = TeamShowdownLogic.GetState();
				ShowdownLevelData showdownLevelData = MasterDataManager.GetStrongestShowdownOpponent(teamShowdownState.eventId.Value, teamShowdownState.opponentType);
				if (showdownLevelData != null)
				{
					return showdownLevelData.life;
				}
				break;
			}
			case EventMinigameType.Corps:
			{
				CorpsState corpsState = CorpsLogic.GetState();
				CorpsEnemyLevelData corpsEnemyLevelData = MasterDataManager.GetStrongestCorpsEnemy(corpsState.eventId.Value, corpsState.corpsInfo.teamCorpsRaidEnemy.enemyData.type);
				if (corpsEnemyLevelData != null)
				{
					return corpsEnemyLevelData.life;
				}
				break;
			}
			case EventMinigameType.Duel:
			{
				DuelState duelState = DuelLogic.GetState();
				RivalLevelData rivalLevelData = MasterDataManager.GetStrongestRival(duelState.eventId.Value);
				if (rivalLevelData != null)
				{
					return rivalLevelData.life;
				}
				break;
			}
			}
		}
		if (raidBaseData != null)
		{
			return raidBaseData.life;
		}
		// Falls back to the base class when there is no state, the event type is unhandled, or no
		// master entry is found.
		return base.GetLargestHitPoint();
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void Show()
	{
		_slide.gameObject.SetActive(true);
		_slide.SlideIn();
	}

	/// <summary>
	/// 非表示.
	/// </summary>
	public void Hide(MiniGameHitPointGaugeBase.OnCompleteDelegate callback = null)
	{
		// The callback may be null; it runs only after the slide-out finishes.
		_slide.SlideOut(false, delegate
		{
			if (callback != null)
			{
				callback();
			}
		});
	}

	/// <summary>
	/// ゲージのカウントアップ.
	/// </summary>
	/// <param name="addPoint">Add point.</param>
	/// <param name="time">Time.</param>
	/// <param name="onComplete">On complete.</param>
	public override Tweener Add(long addPoint, float time = 0.4f, MiniGameHitPointGaugeBase.OnCompleteDelegate onComplete = null)
	{
		// Spark and shake play on every hit, and the sound plays only while isSEEnabled is set.
		_spark.Play();
		_motion.Shake(30f, null, 0.1f);
		if (isSEEnabled)
		{
			Singleton<SoundManager>.Instance.PlaySE(SeId.BossDamage, 0);
		}
		// Once the gauge is empty no tween is made: addPoint only goes into _realPoint, the
		// counter shows its absolute value, and callers receive null instead of a Tweener.
		if (currentPoint <= 0)
		{
			_realPoint += addPoint;
			OverDamage();
			return null;
		}
		return base.Add(addPoint, time, onComplete);
	}

	/// <summary>
	/// ゲージ減少アニメーションの途中で呼ばれ続ける Update.
	/// </summary>
	protected override void OnPointTweenUpdate()
	{
		base.OnPointTweenUpdate();
		if (_overDamageTxt == null)
		{
			return;
		}
		// The activeSelf check switches the counter on only once, on the first tween step at or
		// below zero.
		if (!_overDamageTxt.gameObject.activeSelf && currentPoint <= 0)
		{
			OverDamage();
		}
	}

	/// <summary>
	/// Unlike Setup, which sets the counter directly, this animates it to the new absolute value
	/// over 0.6 s.
	/// </summary>
	private void OverDamage()
	{
		_overDamageTxt.gameObject.SetActive(true);
		_overDamagePointObject.gameObject.SetActive(true);
		long number = Math.Abs(_realPoint);
		_overDamagePointObject.SetNumber(number, 0.6f, null);
	}
}
