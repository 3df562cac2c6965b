/*
 * Runs one pitch and one hit of the batting mini game on the ball's Animation. Throw picks the
 * pitch from the list given to Setup by the mini game's action count and plays its clip. It then
 * waits until that clip ends, or in chance time until the point passes the late-miss threshold.
 * Hit stops that wait and plays the result's flight clip with a trail, cloud puffs and stars. The
 * timing definitions grade the point that the clips move, so resultType and damageRate depend on
 * _lastAnimationName and on when they are read. Both coroutines, as well as Pause, Resume and
 * Stop, share isPlaying and isPause.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero;

public class MiniGameBattingBall : BaseScript {

	/// <summary>
	/// Set by the clip event at the just timing and cleared at the start of every throw, so it
	/// tells whether the current pitch has passed that moment.
	/// </summary>
	public bool isAfterJustTiming {
		get;
		private set;
	}

	#region define
	[SerializeField]
	private Animation _animation;
	[SerializeField]
	private Transform _sprite;
	[SerializeField]
	private Transform _ball;
	[SerializeField]
	private Transform _target;
	[SerializeField]
	private ParticleSystem _star;
	[SerializeField]
	private Transform _point;
	[SerializeField]
	private MiniGameBattingCloudEffect _cloudEffect;
	[SerializeField]
	private MiniGameBattingBattingDefinition _definition;
	[SerializeField]
	private CustomCurveTrail _curveTrail;
	[SerializeField]
	private GameObject _specialThrowTrail;
	[SerializeField]
	private GameObject _specialThrowEffect;
	[SerializeField]
	private SpriteRenderer _ballSprite;
	[SerializeField]
	private Transform _shadow;
	[SerializeField]
	private GameObject _targetNormal;
	[SerializeField]
	private GameObject _targetHard;
	#endregion

	/// <summary>
	/// Cached in Awake for LateUpdate, which runs every frame.
	/// </summary>
	private Transform _curveTrailTransform;
	private Transform _throwCurveTrailTransform;
	private Transform _ballTransform;
	private Vector3 _shadowBasePosition;

	/// <summary>
	/// damageRate and resultType look up _lastAnimationName and grade the point's depth at the
	/// moment of the call, so the same clip gives different answers as it plays.
	/// </summary>
	public float	damageRate {
		get {
			return this._definition.GetDamageRate (this._lastAnimationName);
		}
	}
	public MiniGameAnimationController.ActionResultType resultType {
		get {
			return this._definition.GetResult (this._lastAnimationName);
		}
	}
	public	ThrowType	throwType {
		get {
			return this._throwType;
		}
	}

    [HideInInspector]
    public bool isPlaying    = false;
    [HideInInspector]
    public bool isPause      = false;

    /// <summary>
    /// Clip time saved by Pause and restored by Resume.
    /// </summary>
    private float _pauseTime = 0.0f;
    /// <summary>
    /// When true, LateUpdate moves the trail with the ball; it is set during a hit and cleared at
    /// the end of both coroutines.
    /// </summary>
    private bool _curveTrailActive = false;

    /// <summary>
    /// Name of the clip the ball last played; Pause, Resume and the definition lookups all key on
    /// it.
    /// </summary>
    private string      _lastAnimationName = null;

	private ThrowType _throwType;
    List<ThrowType> _currentPitchList;

    [SerializeField]
    private	ThrowType	_debugThrowType;

    #region Unity

	public override void Awake() {
		base.Awake();
		// as the prefab held them: the pitches' clips on the ball's own Animation, moving the point the timing definitions read
		this._animation = this.gameObject.AddComponent<Animation>();
		// Fill must run before any throw, since it writes the point's depth curve and the
		// just-timing event into each pitch clip.
		this._definition.Fill(this._point, this._animation);
		this._ball.gameObject.SetActive (false);
		this._shadow.gameObject.SetActive (false);

		this._curveTrailTransform = this._curveTrail.transform;
		this._ballTransform = this._ball.transform;
		this._shadowBasePosition = this._shadow.localPosition;
	}

    /// <summary>
    /// プレイされるボールタイプを設定します
    /// </summary>
    /// <param name="ballThrowTypes">Ball throw types.</param>
    public void Setup(List<ThrowType> ballThrowTypes)
    {
        // Throw indexes this list by the action count, so Setup must run before the first Throw.
        _currentPitchList = ballThrowTypes;

        // このタイミングで Curve Trail を off にしないと
        // 前の Interval にある onUpdate から CustomCurveTrail の SetWidth が呼ばれて
        // エラーになります...。
        this._curveTrail.gameObject.SetActive(false);
    }

    public void Throw(bool isChanceTime, ThrowBallCallBack throwBall ) {
        // A throw sits at depth -3 and a hit at +3.
        this.transform.localPosition = new Vector3(0.0f,0.0f,-3.0f);

		this._curveTrail.gameObject.SetActive(false);

		this._shadow.localPosition = this._shadowBasePosition;
		this.ResetAnimationEffect ();
	
        // Ends any earlier throw or hit coroutine before the new one starts.
        this.StopAllCoroutines();

        // In chance time only special-move pitches are kept, and any other pitch is thrown as
        // FastBall1.
        if (isChanceTime)
        {
	        ThrowType	type = this.GetCurrentThrowType ();
			if(type.IsSpecialMove()) {
				this._throwType = type;
			} else {
				this._throwType = ThrowType.FastBall1;
			}
        }
        else
        {
            this._throwType = this.GetCurrentThrowType();
        }

        this._lastAnimationName = this.GetBallAnimationName(this._throwType);
        // A pitch with no clip of that name on the Animation falls back to the FastBall1 clip.
        if (this._animation[this._lastAnimationName] == null)
        {
            this._lastAnimationName = this.GetBallAnimationName(ThrowType.FastBall1);
        }

        this.StartCoroutine(this.CoThrow(this._lastAnimationName, isChanceTime, throwBall));
    }

    private IEnumerator CoThrow(string animationName, bool isChanceTime, ThrowBallCallBack throwBall)
    {
        // Clears the just-timing flag before the clip starts, so only this throw's event can set
        // it.
        this.isPlaying = true;
		this.isAfterJustTiming = false;
        this._ball.gameObject.SetActive(true);
        this._target.gameObject.SetActive(true);
		this._shadow.gameObject.SetActive (true);

        this._ball.transform.localPosition = Vector3.zero;
		this._sprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this._point.localPosition = Vector3.zero;

        this._animation.Play(animationName);

        // Invoked after the clip has started, so the caller sees the throw already in motion.
        if (throwBall != null)
        {
            throwBall();
        }

        // In chance time the wait ends as soon as the point's depth passes this clip's missRight,
        // not at the clip's end; in both cases a pause keeps it waiting.
        if (isChanceTime)
        {
            while (!this._definition.GetChanceTimeBatting(animationName) || this.isPause)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (this._animation.isPlaying || this.isPause)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Reached only when the wait ends on its own; Hit and Stop end this coroutine with
        // StopAllCoroutines first, which leaves the ball shown.
        this._ball.gameObject.SetActive(false);
        this._target.gameObject.SetActive(false);
		this._shadow.gameObject.SetActive (false);

		this._curveTrailActive = false;

        this.isPlaying = false;
    }
		
	/// <summary>
	/// Reads the pitch for the current action count. An index outside the list is reported, the
	/// scene changes to TopScene with the system error dialog, and FastBall1 is returned so that
	/// the throw can still go on.
	/// </summary>
	private ThrowType GetCurrentThrowType() {
		MiniGameState state = MiniGameHelper.GetMiniGameState();
		int actionCount = state.miniGame.actionCount;

		if (0 <= actionCount && actionCount < this._currentPitchList.Count) {
			return this._currentPitchList [state.miniGame.actionCount];
		} else {
			long userId = MyUserData.Instance.id;
			string errorMessage = string.Format ("actionCount: {0} currentPitchList: {1}", actionCount, this._currentPitchList.Count);
			ErrorServiceGenerated.New ().Report ("game_logic", null, errorMessage, null, "MiniGameBattingBall.Throw()", userId,
				() => { /* 成功しても何もしない */ }, 
				(m) => { /* 失敗したら何もしない */ });

			TopScene.Param param = new TopScene.Param ();
			param.showSystemErrorDialog = true;
			SceneManager.Instance.ChangeScene<TopScene> (param);
			return ThrowType.FastBall1;
		}
	}

	/// <summary>
	/// Moves the ball to depth 3 and back to its origin, then stops the throw coroutine so that its
	/// ending cannot hide the ball while the hit plays.
	/// </summary>
	public void Hit(MiniGameAnimationController.ActionResultType resultType, bool isChanceTime, float animationSpeed = 1.0f) {

		this.ResetAnimationEffect ();

        this.transform.localPosition = new Vector3(0.0f, 0.0f, 3.0f);

        this._ball.transform.localPosition = Vector3.zero;

        this.StopAllCoroutines();
        this.StartCoroutine(this.CoHit(resultType, isChanceTime, animationSpeed));
    }

    private IEnumerator CoHit(MiniGameAnimationController.ActionResultType resultType, bool isChanceTime, float animationSpeed) {
        this.isPlaying = true;

        // A Miss plays no hit clip, so the wait below runs on whatever clip the Animation is still
        // playing.
        if (resultType == MiniGameAnimationController.ActionResultType.Miss) {
            // Nothing to do.
            
        } else {
            // Clear drops trail points left from earlier hits before LateUpdate starts moving the
            // trail with the ball.
            this._curveTrail.gameObject.SetActive(true);
            this._curveTrail.LifeTime = 0.3f;
            this._curveTrail.Clear();
            this._curveTrailActive = true;

			this._shadow.gameObject.SetActive (false);

            string animationName = string.Format("EventBatting{0}Animation", resultType); 

			// Speed and _lastAnimationName change only when the hit clip exists, so Pause and
			// Resume then act on the hit clip; otherwise they keep the pitch's name.
			if (this._animation[animationName] != null) {
				this._animation [animationName].speed = animationSpeed;
				this._lastAnimationName = animationName;
			}

			this._animation.Play(animationName);

			if (isChanceTime) {
				//チャンスタイムカットインが入るのでエフェクトはボールに
				this._cloudEffect.Play(this._ball.transform);
			} else {
				// Outside chance time, only the home run and precision home run results get the
				// cloud puffs; weak home runs do not.
				switch(resultType) {
				case MiniGameAnimationController.ActionResultType.HomerunCenter:
				case MiniGameAnimationController.ActionResultType.HomerunLeft:
				case MiniGameAnimationController.ActionResultType.HomerunRight:

				case MiniGameAnimationController.ActionResultType.PrecisionHomerunCenter:
				case MiniGameAnimationController.ActionResultType.PrecisionHomerunLeft:
				case MiniGameAnimationController.ActionResultType.PrecisionHomerunRight:

					this._cloudEffect.Play(this._ball.transform);
					break;
				}
			}
        }

        this._target.gameObject.SetActive(false);

        while (this._animation.isPlaying || this.isPause) {
            yield return new WaitForEndOfFrame();
        }

        // After the clip ends, a 0.1 second wait comes before the ball hides. Hits and every kind
        // of home run then add stars at the ball's last world position and wait another 0.2
        // seconds, and chance time adds 0.2 seconds more. For example, a chance-time HitLeft
        // finishes 0.5 seconds after its clip.
        yield return new WaitForSeconds(0.1f);

        this._ball.gameObject.SetActive(false);

        switch(resultType) {
            case MiniGameAnimationController.ActionResultType.HitLeft:
            case MiniGameAnimationController.ActionResultType.HitCenter:
            case MiniGameAnimationController.ActionResultType.HitRight:
            case MiniGameAnimationController.ActionResultType.HomerunLeft:
            case MiniGameAnimationController.ActionResultType.HomerunCenter:
            case MiniGameAnimationController.ActionResultType.HomerunRight:

            case MiniGameAnimationController.ActionResultType.PrecisionHomerunLeft:
            case MiniGameAnimationController.ActionResultType.PrecisionHomerunCenter:
            case MiniGameAnimationController.ActionResultType.PrecisionHomerunRight:

            case MiniGameAnimationController.ActionResultType.WeakHomerunLeft:
            case MiniGameAnimationController.ActionResultType.WeakHomerunCenter:
            case MiniGameAnimationController.ActionResultType.WeakHomerunRight:
			this._star.transform.position = this._ball.transform.position;
                this._star.Play();

                yield return new WaitForSeconds(0.2f);
                break;
        }
		
		if (isChanceTime) {
			yield return new WaitForSeconds (0.2f);
		}
			
        // Cleared so that resultType and damageRate no longer refer to this hit's clip.
        this._lastAnimationName = String.Empty;
		this._curveTrailActive = false;
        this.isPlaying = false;
    }


    public void ResutLastAnimationName() 
    {
        this._lastAnimationName = string.Empty;
    }

    #endregion

    /// <summary>
    /// Ends both coroutines without hiding the ball or target or stopping the clip, and clears both
    /// flags so Pause and Resume leave the clip alone until the next throw.
    /// </summary>
    public void Stop()
    {
        this.StopAllCoroutines();
        this.isPlaying = false;
        this.isPause   = false;
    }

    /// <summary>
    /// Only a playing ball saves its clip time and stops the clip; the target hides either way, and
    /// the coroutines keep waiting while isPause stays set.
    /// </summary>
    public void Pause()
    {
        if (this.isPlaying)
        {
            this.isPause = true;
            this._pauseTime = this._animation[this._lastAnimationName].time;
            this._animation.Stop();
        }
        this._target.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarts the saved clip from the time Pause stored, which lets the coroutines' wait loops
    /// finish; the target is shown even when nothing is playing.
    /// </summary>
    public void Resume()
    {
        if (this.isPlaying)
        {
            this._animation[this._lastAnimationName].time = this._pauseTime;
            this._animation.Play(this._lastAnimationName);
            this.isPause = false;
        }
        this._target.gameObject.SetActive(true);
    }

    public void HideBall()
    {
        this._ball.gameObject.SetActive(false);
    }

    public void ShowBall()
    {
        this._ball.gameObject.SetActive(true);
    }

	/// <summary>
	/// Runs after the animation has moved the ball this frame. The width is the product of the
	/// sprite and ball x scales times 0.15; for example, scales of 1 and 2 give 0.3.
	/// </summary>
	public void LateUpdate() {
		if (this._curveTrailActive) {
			this._curveTrailTransform.localPosition = this._ballTransform.localPosition;
			this._curveTrail.SetWidth (this._sprite.transform.localScale.x * this._ball.transform.localScale.x * 0.15f);
		}
	}

	/// <summary>
	/// The definition uses the hard bands only for Precision, but any mode other than Normal shows
	/// the hard target here.
	/// </summary>
	public void SwitchBattingMode(MinigameBattingMode mode) {
		this._definition.battingMode = mode;
		if (mode == MinigameBattingMode.Normal) {
			this._targetNormal.SetActive (true);
			this._targetHard.SetActive (false);
		}		else {
			this._targetNormal.SetActive (false);
			this._targetHard.SetActive (true);
		}
	}

    #region Animation Event
    /// <summary>
    /// Called by the event that Fill puts on each pitch clip at its homerunCenter time.
    /// </summary>
    private void AnimationEventJustTime()
    {
        UnityEngine.Debug.Log("justtime");
        this.isAfterJustTiming = true;
    }
    #endregion

	/// <summary>
	/// For example, FastBall1 gives EventBattingFastBall1Animation, the same naming that Fill uses
	/// to find the clips.
	/// </summary>
	private string GetBallAnimationName(ThrowType throwType) {
		return string.Format ("EventBatting{0}Animation", throwType);
    }

	/// <summary>
	/// Each part is optional and checked for null; the ball goes back to white, with the special
	/// trail and effect turned off.
	/// </summary>
	private void ResetAnimationEffect() {
		//球を赤にしたり青にしたりする
		if (this._specialThrowTrail != null) {
			this._specialThrowTrail.gameObject.SetActive (false);
		}
		if (this._specialThrowEffect != null) {
			this._specialThrowEffect.gameObject.SetActive (false);
		}
		if (this._ballSprite != null) {
			this._ballSprite.color = Color.white;
		}
	}

	public delegate	void	ThrowBallCallBack();
}
