/*
 * Runs the visuals, timing and scoring of a knock minigame: the enemy avatar hits a ball toward a
 * target, the player taps to catch it, and the outcome picks the effect, sound, camera shake and
 * score. A single knock distance is turned into a 0–1 ratio, and that ratio sets the flight time,
 * the good and excellent timing windows, the frame of the depth clip and the score multiplier. A
 * normal round runs Setup, then PrepareKnock and Knock, with CatchBall during the flight, then
 * PlayScore and GetScore. Chance time is a separate path: PlayChanceTimeStart, PlayFirstKnock,
 * then repeated PlayChanceTimeKnock and PlayChanceTimeCatch calls, with GetChanceTimeScore giving
 * the score.
 */
using Holoville.HOTween;
using Beltelio;
using Obtero.Common;
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Obtero.Service;

public class MiniGameKnockAnimationController : MiniGameAnimationController
{
	/// <summary>
	/// Timing bounds in seconds after the hit, for the nearest (shortest) and farthest (longest)
	/// distance; each pair is lerped by _knockDistanceRatio.
	/// </summary>
	const float _shortestGoodStartTime		= 0.1f;
	const float _shortestExcellentStartTime = 0.2f;
	const float _shortestKnockTime          = 0.35f;
	const float _longestGoodStartTime       = 0.6f;
	const float _longestExcellentStartTime  = 0.7f;
	const float _longestKnockTime           = 0.85f;

	/// <summary>
	/// Largest tap-to-target distance that still counts as a catch, measured in the UI root's local
	/// space.
	/// </summary>
	const float _hitDistance                    = 150.0f;
	/// <summary>
	/// Score multiplier at the nearest distance (full score) and at the farthest (half score).
	/// </summary>
	const float _nearestDistanceScoreRatio      = 1.0f;
	const float _farthestDistanceScoreRatio     = 0.5f;

	[SerializeField]
	Transform _uiRootTransform                                      = null;
	[SerializeField]
	MiniGameKnockAvatarEnemy _enemyAvatar                           = null;
	[SerializeField]
	MiniGameKnockBallNormal _ballNormal                             = null;
	[SerializeField]
	MiniGameKnockBallChance _ballChance                             = null;
	[SerializeField]
	MiniGameKnockChanceTimeGauge _chanceTimeGauge                   = null;
	[SerializeField]
	ColorObject _chanceTimeCover                                    = null;
	[SerializeField]
	Animation _glove                                                = null;
	[SerializeField]
	MiniGameKnockBackground _background                             = null;
	[SerializeField]
	ParticleSystem _resultEffectMiss                                = null;
	[SerializeField]
	ParticleSystem _resultEffectGood                                = null;
	[SerializeField]
	ParticleSystem _resultEffectExcellent                           = null;
	[SerializeField]
	ParticleSystem[] _resultEffectsChanceTime                       = null;
	[SerializeField]
	MiniGameKnockScore _scoreMiss                                   = null;
	[SerializeField]
	MiniGameKnockScore _scoreGood                                   = null;
	[SerializeField]
	MiniGameKnockScore _scoreExcellent                              = null;
	[SerializeField]
	MiniGameKnockScore _scoreChanceTime                             = null;
	[SerializeField]
	ColorObject _screenColor                                        = null;
	[SerializeField]
	Animation _deepObjectsAnimation								    = null;
	[SerializeField]
	MotionObject _chanceTimeStartBalloon							= null;
	[SerializeField]
	MiniGameChanceTime _chanceTimeStart							    = null;
	[SerializeField]
	ParticleSystem[] _chanceTimeOverlays							= null;
	
	/// <summary>
	/// Off-screen local position that parks the glove and score popups while they are not in use.
	/// </summary>
	readonly Vector3 _hidePosition                                  = new Vector3(0, 2000, 0);
	
	/// <summary>
	/// Set by CatchBall on a successful tap; CoKnock reads it to decide whether it still has to
	/// finish the knock as a miss.
	/// </summary>
	bool _isBallCatched                                             = false;
	Vector3 _ballTargetPosition                                     = Vector3.zero;
    MiniGameKnockController _knockController                      = null;
	MiniGameCutin.ResultType _resultType                            = MiniGameCutin.ResultType.Miss;
	/// <summary>
	/// Absolute Time.time values set by CoKnock for the current ball; a tap after _goodStartAt can
	/// be good, after _excellentStartAt excellent, and nothing counts after _excellentEndAt.
	/// </summary>
	float _goodStartAt                                              = 0.0f;
	float _excellentStartAt                                         = 0.0f;
	float _excellentEndAt                                           = 0.0f;
	/// <summary>
	/// Fraction fed to CalculateDamage: the position of the tap inside its timing window, or 1 when
	/// the ball is missed.
	/// </summary>
	float _damageRate                                               = 0.0f;
	
    /// <summary>
    /// Next slot in the chance-time effect and overlay arrays; it wraps modulo the array length and
    /// is never reset, so it carries over between chance times.
    /// </summary>
    int _resultEffectsChanceTimeIndex                               = 0;
    int _chanceTimeCaughtCount                                      = 0;

    float _knockDistance                                              = 0;
	
    public float knockDistance
    {
        get {
            return _knockDistance;
        }

        // Setting the distance also scrubs the depth clip, which Setup plays at speed 0: a ratio
        // of 0 shows 95% of the clip length and a ratio of 1 shows 5%. HOTween drives this setter
        // by name from MoveTo, so the scenery follows the tween frame by frame.
        set {
            _knockDistance = value;
            _deepObjectsAnimation[_deepObjectsAnimation.clip.name].time = Mathf.Lerp(0.95f, 0.05f, _knockDistanceRatio) * _deepObjectsAnimation[_deepObjectsAnimation.clip.name].length;
        }
    }

    /// <summary>
    /// Maps the distance 1..50 onto 0..1, clamped, so 25.5 gives 0.5 and values outside the range
    /// stick at 0 or 1.
    /// </summary>
    float _knockDistanceRatio {
        get {
            return Mathf.InverseLerp(1f, 50f, _knockDistance);
        }
    }
	public override void Awake()
	{
		base.Awake();
		// as the prefab held it: the depth clip the distance scrubs
		_deepObjectsAnimation.clip = new AnimationClip { name = "deepObjects" };
		// as the prefab filled: the chance time catches' effects and their charm overlays, which the catches take in turn
		_resultEffectsChanceTime = new ParticleSystem[3]; _chanceTimeOverlays = new ParticleSystem[3];
		for (int i = 0; i < 3; i++) { _resultEffectsChanceTime[i] = NGUITools.AddChild<ParticleSystem>(gameObject); _chanceTimeOverlays[i] = NGUITools.AddChild<ParticleSystem>(gameObject); }
	}

	//=========================================================================
	// MiniGameAnimationController override
	//=========================================================================
	public override MiniGameCutin.ResultType resultType
	{
		get
		{
			return _resultType;
		}
	}
	
	/// <summary>
	/// Maps the cutin result onto the base class result; any value without a case counts as Miss.
	/// </summary>
	public override MiniGameAnimationController.ActionResultType actionResultType
	{
		get
		{
			switch(resultType)
			{
				case MiniGameCutin.ResultType.Miss:			return ActionResultType.Miss;
				case MiniGameCutin.ResultType.Good:			return ActionResultType.Good;
				case MiniGameCutin.ResultType.Excellent:	return ActionResultType.Excellent;
			}

			return ActionResultType.Miss;
		}
	}
	
	public override void Setup(MiniGameUIController uiController, MiniGameController controller, OnCompleteDelegate onSetupComplete)
	{
		base.Setup(uiController, controller, onSetupComplete);
		
		_ballNormal.Stop();
        _ballChance.Setup();
		// Parks the glove and all four score popups off screen until a catch or a score shows
		// them.
		_glove.transform.localPosition = _scoreChanceTime.transform.localPosition = _scoreMiss.transform.localPosition = _scoreGood.transform.localPosition = _scoreExcellent.transform.localPosition = _hidePosition;

        var practiceState = PracticeRaidService.New().GetState();
        // Goes through the knockDistance setter, so the depth clip starts at the frame for the
        // raid's distance.
        knockDistance = practiceState.raidInfo.knockDistance;

		_enemyAvatar.SetUp(practiceState.raidInfo.characterId);
        _chanceTimeGauge.gameObject.SetActive(false);

        // Speed 0 freezes the clip so that only the time set by knockDistance decides the frame
        // shown.
        _deepObjectsAnimation[_deepObjectsAnimation.clip.name].speed = 0;
        _deepObjectsAnimation.Play();

        // The cast requires the controller passed in to be a MiniGameKnockController; it is used
        // later for camera shake.
        _knockController = (MiniGameKnockController)controller;

        var eventItem = practiceState.GetEventItem(EventItemLargeData.Type.ChanceAmulet);
        _chanceTimeStart.Setup(eventItem.itemId, practiceState.GetChanceAmuletAmount());
	}
	
	public void PrepareKnock(OnComplete onComplete = null)
	{
		StartCoroutine(CoPrepareKnock(onComplete));
	}
	
	/// <summary>
	/// Waits for the avatar's wind-up animation to finish before calling onComplete.
	/// </summary>
	IEnumerator CoPrepareKnock(OnComplete onComplete)
	{
		yield return _enemyAvatar.PlayKnockBefore();
		
		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// Flight time grows with distance: 0.35 s at ratio 0, 0.6 s at 0.5 and 0.85 s at 1.
	/// </summary>
	public float GetKnockTime()
	{
		return Mathf.Lerp(_shortestKnockTime, _longestKnockTime, _knockDistanceRatio);
	}
	
	public void Knock(Vector3 ballTargetPosition, OnComplete onComplete)
	{
		StartCoroutine(CoKnock(ballTargetPosition, onComplete));
	}
	
	/// <summary>
	/// Resets the catch state, launches the ball and opens the timing windows. After the flight it
	/// resolves a miss if no tap caught the ball. For example, at ratio 0.5 the good window opens
	/// 0.35 s after the hit, the excellent window at 0.45 s, and the ball lands at 0.6 s.
	/// </summary>
	IEnumerator CoKnock(Vector3 ballTargetPosition, OnComplete onComplete)
	{
		_enemyAvatar.PlayKnockAfter();
		
		_ballTargetPosition		= ballTargetPosition;
		_isBallCatched          = false;
		_resultType				= MiniGameCutin.ResultType.Miss;
		_ballNormal.Setup();
		
		var knockTime			= GetKnockTime();
		var startingPosition	= _enemyAvatar.ballHitPosition;
		var startingScale		= _enemyAvatar.transform.localScale * _shortestExcellentStartTime;
		_ballNormal.Play(startingPosition, startingScale, _ballTargetPosition, knockTime);
		
		var current				= Time.time;
		_goodStartAt				= current + Mathf.Lerp(_shortestGoodStartTime,			_longestGoodStartTime,		_knockDistanceRatio);
		_excellentStartAt		    = current + Mathf.Lerp(_shortestExcellentStartTime,	_longestExcellentStartTime,	_knockDistanceRatio);
		_excellentEndAt			    = current + knockTime;

		yield return new WaitForSeconds(knockTime);

		// The background reacts to the outcome before onComplete runs, so the caller sees the
		// final state.
		if(_isBallCatched)
		{
			_background.Joy();
		}else
		{
			_background.Down();
		}
		
		if (onComplete != null)
		{
			onComplete();
		}
		
		// A catch has already run CompleteKnock inside CatchBall, so only the miss path finishes
		// here, with full damage rate.
		if(_isBallCatched == true)
		{
			yield break;
		}

		_damageRate = 1.0f;
		
		CompleteKnock();
	}
	
	
	/// <summary>
	/// Ignores taps after a catch or after the ball has landed. Taps that miss leave _isBallCatched
	/// false, so the player can keep tapping until the ball lands.
	/// </summary>
	public void CatchBall(Vector3 touchPosition)
	{
		var curent         = Time.time;
		
		if (_isBallCatched == true || curent > _excellentEndAt)
		{
			return;
		}

		var diff	       = Vector2.Distance(_uiRootTransform.InverseTransformPoint(_ballTargetPosition), _uiRootTransform.InverseTransformPoint(touchPosition));
		
		// A tap near the target still misses if it comes before the good window opens.
		_isBallCatched     = (diff <= _hitDistance && curent > _goodStartAt);
		
		PlayGlove(_isBallCatched ? _ballTargetPosition : touchPosition);
		
		if (!_isBallCatched)
		{
			return;
		}
		
		// The damage rate is how far into its window the tap fell. At ratio 0.5, a tap at 0.5 s is
		// Excellent with rate (0.5-0.45)/(0.6-0.45)=0.33, and a tap at 0.4 s is Good with rate
		// (0.4-0.35)/(0.45-0.35)=0.5.
		if(curent > _excellentStartAt)
		{
			_resultType		= MiniGameCutin.ResultType.Excellent;
			_damageRate		= Mathf.InverseLerp(_excellentStartAt, _excellentEndAt, curent);
		}
		else
		{
			_resultType		= MiniGameCutin.ResultType.Good;
			_damageRate		= Mathf.InverseLerp(_goodStartAt, _excellentStartAt, curent);
		}
		
		CompleteKnock();
	}
	
	/// <summary>
	/// Restarting the hide coroutine by name means that rapid taps keep the glove visible until 0.2
	/// s after the last one.
	/// </summary>
	void PlayGlove(Vector3 position)
	{
		_glove.transform.position = position;
		_glove.Play();
		
		StopCoroutine("CoPlayGlove");
		StartCoroutine("CoPlayGlove");
	}
	
	IEnumerator CoPlayGlove()
	{
		yield return new WaitForSeconds(_shortestExcellentStartTime);
		_glove.transform.localPosition = _hidePosition;
	}
	
	/// <summary>
	/// Plays the outcome feedback at the ball target. A hit shakes the camera with 50 and plays a
	/// mitt sound; a miss shakes it with 80, plays the damage sound and flashes the screen color.
	/// </summary>
	void CompleteKnock()
	{
		_ballNormal.Stop();
		
		
		
		var distanceRatio		        = 80.0f;
		ParticleSystem particleSystem ;
        SeId se = SeId.BossDamage;

		switch (actionResultType)
		{
			case ActionResultType.Excellent:
				distanceRatio			= 50.0f;
				particleSystem			= _resultEffectExcellent;
                se                      = SeId.GameCatcherMittShort;
				break;
			case ActionResultType.Good:
				distanceRatio			= 50.0f;
				particleSystem			= _resultEffectGood;
                se                      = SeId.GameCatcherMittLong;
				break;
			case ActionResultType.Miss:
			default:
				particleSystem			= _resultEffectMiss;

                // The miss flash rises from alpha 0.1 to 0.8 in 0.05 s, fades to 0 in 0.25 s, then
                // turns itself off.
                _screenColor.alpha = 0.1f;
                _screenColor.gameObject.SetActive(true);
                _screenColor.ChangeAlpha(0.8f, 0.05f, () =>
                    {
                        _screenColor.ChangeAlpha(0f, 0.25f, () =>
                            {
                                _screenColor.gameObject.SetActive(false);
                            });

                    });
				break;
		}
		
		particleSystem.transform.position = _ballTargetPosition;
		particleSystem.Play();
        SoundManager.Instance.PlaySE(se);

        _knockController.ShakeCamera(distanceRatio);
	}
	
	/// <summary>
	/// Shows the popup that matches the last result at the ball target and parks it off screen
	/// again when its animation completes.
	/// </summary>
	public void PlayScore(int score)
	{
		MiniGameKnockScore scoreInstance			= null;
		
		switch (actionResultType)
		{
			case ActionResultType.Excellent:		scoreInstance = _scoreExcellent;		break;
			case ActionResultType.Good:				scoreInstance = _scoreGood;				break;
			case ActionResultType.Miss:				scoreInstance = _scoreMiss;				break;
		}
		
		scoreInstance.transform.position			= _ballTargetPosition;
		scoreInstance.Play(score, delegate {
			scoreInstance.transform.localPosition	= _hidePosition;
		});
	}

    /// <summary>
    /// Steps back by the difficulty table's amount, capped at 50, the far end of the ratio range.
    /// It returns the target at once, while the tween takes 0.2 s to reach it.
    /// </summary>
    public float MoveBack()
    {
        float k = Mathf.Min(knockDistance + MinigameKnockDifficultyData.GetMovingStepBack(knockDistance), 50);
        MoveTo(k);

        return k;
    }

    public float MoveForward()
    {
        // Steps forward, but never below 1, the near end of the ratio range.
        float k =  Mathf.Max(knockDistance - MinigameKnockDifficultyData.GetMovingStepForward(knockDistance), 1);
        MoveTo(k);

        return k;
    }

    /// <summary>
    /// Tweens the public property by name, so every step passes through its setter. EaseOutBack can
    /// overshoot the target for a moment, and the ratio clamps such values. An unchanged distance
    /// starts no tween.
    /// </summary>
    void MoveTo(float knockDistance)
    {
        if (this.knockDistance == knockDistance)
        {
            return;
        }
        HOTween.To(this, 0.2f, new TweenParms().Prop("knockDistance", knockDistance).Ease(EaseType.EaseOutBack));
    }

    /// <summary>
	/// Plays the chance time start.
	/// </summary>
	/// <returns>The chance time start.</returns>
	/// <param name="useAmulet">If set to <c>true</c> use amulet.</param>
	public Coroutine PlayChanceTimeStart(bool useAmulet)
    {
        return StartCoroutine(CoPlayChanceTimeStart(useAmulet));
    }

    /// <summary>
    /// With an amulet, the cover fades in over 0.3 s and the start banner shows for 1.5 s plus a
    /// 0.5 s pause; without one, only the 0.5 s pause. After that the balloon, the ball and the
    /// gauge appear in turn. The returned Coroutine lets the caller yield until the gauge is
    /// showing.
    /// </summary>
    IEnumerator CoPlayChanceTimeStart(bool useAmulet)
    {
        _enemyAvatar.Idle();
        if(useAmulet)
        {
            _chanceTimeCover.gameObject.SetActive(true);
            _chanceTimeCover.alpha = 0;
            _chanceTimeCover.ChangeAlpha(1, .3f);

            _chanceTimeStart.gameObject.SetActive(true);
            _chanceTimeStart.Show();
            yield return new WaitForSeconds(1.5f);
            _chanceTimeStart.Hide();

            yield return new WaitForSeconds(0.5f);
        }else
        {
            yield return new WaitForSeconds(0.5f);
        }
        
        _chanceTimeStartBalloon.gameObject.SetActive(true);
        _chanceTimeStartBalloon.Setup();
        _chanceTimeStartBalloon.Shake(50f, null, 0.1f);
        yield return new WaitForSeconds(0.4f);
        
        _ballChance.Show();
        yield return new WaitForSeconds(0.4f);

        _chanceTimeCaughtCount = 0;
        _chanceTimeGauge.SetNumber(_chanceTimeCaughtCount);
        // The amulet flag selects the long gauge; SetUp also resets the shown number to 0.
        _chanceTimeGauge.SetUp(useAmulet);

        _chanceTimeGauge.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
    }

    public void PlayFirstKnock()
    {
        _chanceTimeStartBalloon.gameObject.SetActive(false);
        _ballChance.ShowCircle(0.1f);
        PlayChanceTimeKnock();
    }

    public void HideChanceTimeTarget()
    {
        _ballChance.Setup();
    }

    public void HideChanceTimeGauge()
    {
        _chanceTimeGauge.Hide(() => {
            _chanceTimeGauge.gameObject.SetActive(false);
        });

        if(_chanceTimeCover.gameObject.activeSelf) _chanceTimeCover.ChangeAlpha(0, .3f, () => _chanceTimeCover.gameObject.SetActive(false));
    }

    public void PlayChanceTimeGauge(float duration)
    {
        _chanceTimeGauge.PlayGauge(duration);
    }

    /// <summary>
    /// Picks a target up to 100 units from the chance ball's local position, at a random angle,
    /// then converts it to world space through the ball's parent. The ball flies there in 0.1 s.
    /// </summary>
    public void PlayChanceTimeKnock()
    {
        var randomDistance         = UnityEngine.Random.Range(0f, 100);
        var randomRadian           = UnityEngine.Random.Range(0f, 2 * Mathf.PI);
        var localPosition          = _ballChance.transform.localPosition + new Vector3(Mathf.Cos(randomRadian) * randomDistance, Mathf.Sin(randomRadian) * randomDistance, 0);
        _ballTargetPosition        = _ballChance.transform.parent.TransformPoint(localPosition);
        var startingPosition       = _enemyAvatar.ballHitPosition;
        var startingScale          = _enemyAvatar.transform.localScale * _shortestExcellentStartTime;
        var time = _shortestGoodStartTime;
        // Cancelling the pending stop first keeps a quick earlier knock from stopping this ball
        // before it arrives.
        CancelInvoke("StopBallChance");
        _ballChance.Play(startingPosition, startingScale, _ballTargetPosition, time);
        Invoke("StopBallChance", time);
        _enemyAvatar.PlayKnockSuccessive();
    }

    public void FinishChanceTimeKnock()
    {
        _enemyAvatar.Idle();
    }

    /// <summary>
    /// Counts each chance-time catch, shows its score and glove at the current target, and plays
    /// the next effect in the rotating slots. The amulet overlay plays only when useAmulet is true
    /// and shares the same slot index.
    /// </summary>
    public void PlayChanceTimeCatch(int score, bool useAmulet)
    {
        // The button on the chance ball is hidden only on the first catch of a chance time.
        if(_chanceTimeCaughtCount == 0) _ballChance.HideButton();

        _chanceTimeStartBalloon.gameObject.SetActive(false);
        _chanceTimeCaughtCount++;
        _chanceTimeGauge.SetNumber(_chanceTimeCaughtCount);
        PlayGlove(_ballTargetPosition);

        _scoreChanceTime.transform.position            = _ballTargetPosition;
        _scoreChanceTime.Play(score, () => {
            _scoreChanceTime.transform.localPosition = _hidePosition;
        });
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameCatcherMittShort);

        if(_resultEffectsChanceTime[_resultEffectsChanceTimeIndex] != null)
        {
            _resultEffectsChanceTime[_resultEffectsChanceTimeIndex].transform.position = _ballTargetPosition;
            _resultEffectsChanceTime[_resultEffectsChanceTimeIndex].Play();
        }else
        {
            Debug.LogError("_resultEffectsChanceTime contains null");
        }
        if(useAmulet)
        {
            if(_chanceTimeOverlays[_resultEffectsChanceTimeIndex] != null)
            {
                _chanceTimeOverlays[_resultEffectsChanceTimeIndex].transform.position = _ballTargetPosition;
                _chanceTimeOverlays[_resultEffectsChanceTimeIndex].Play();
            }else
            {
                Debug.LogError("_chanceTimeOverlays contains null");
            }
        }

        _resultEffectsChanceTimeIndex = (_resultEffectsChanceTimeIndex + 1) % _resultEffectsChanceTime.Length;
        
        _knockController.ShakeCamera(20.0f);
    }

    void StopBallChance()
    {
        _ballChance.Stop();
    }
    
    /// <summary>
    /// Damage times the distance multiplier, truncated to int. The multiplier is Lerp(1, 0.5,
    /// ratio), so a damage of 1000 at ratio 0.5 scores 750.
    /// </summary>
    public override int GetScore()
    {
        return (int)(CalculateDamage(_damageRate, resultType) * GetDistanceScoreRatio());
    }

    /// <summary>
    /// Chance-time catches always score as a full-rate Excellent, still scaled by distance.
    /// </summary>
    public int GetChanceTimeScore()
    {
        return (int)(CalculateDamage(1f, MiniGameCutin.ResultType.Excellent) * GetDistanceScoreRatio());
    }

    float GetDistanceScoreRatio()
    {
        return Mathf.Lerp(_nearestDistanceScoreRatio, _farthestDistanceScoreRatio, _knockDistanceRatio);
    }

    public delegate void OnComplete();
}
