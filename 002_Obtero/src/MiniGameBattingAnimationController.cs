/*
 * Stages the batting mini game's pitch, swing and result. It reads the ball throw types for the
 * current game and difficulty from state, picks pitcher and batter animations for each pitch,
 * flies the ball, and plays hit, home run or miss effects, sounds and camera shake. A caller runs
 * Setup once, then for each pitch CoReady followed by CoThrow, then Batting when the player
 * swings, or ChargePointUseBefore and CoChargePointUseAfter when a charge point is used.
 * _isLeftThrow and _animNameSuffix carry the per-pitch left-hand choice from CoReady into CoThrow,
 * CoBatting and Reset. _isPlaying and canShowCombo tell callers how far CoBatting has got, and
 * scores combine the ball's damageRate with the cut-in result category.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;
using Obtero;

/// <summary>
/// The overridden _avatarAnimation and _bgAnimation properties hand the batting avatar and
/// background to the base class, so base methods act on these batting components.
/// </summary>
public class MiniGameBattingAnimationController : MiniGameAnimationController
{
    [SerializeField]
    private Transform _batterContainer;

    [SerializeField]
    private Transform _pitcherContainer;

    [SerializeField]
    private PlayerAvatarAnimation _playerPrefab;

    [SerializeField]
    private NpcAvatarAnimation _npcPrefab;

    // バッティングのボール
    [SerializeField]
    protected MiniGameBattingBall _battingBallAnimation;

    // アニメーションするアバター
    [SerializeField]
    protected MiniGameBattingAvatar _battingAvatarAnimation;

    // アニメーションするために移動する背景
    [SerializeField]
    protected MiniGameBattingBackGround _battingBgAnimation;

    // 打った方向線
    [SerializeField]
    protected AirBurstEffect _airBurstEffect;

    [SerializeField]
    protected SparkParticleEffect _redSparkEffect;

    [SerializeField]
    protected SparkParticleEffect _blueSparkEffect;

    [SerializeField]
    protected ParticleSystem _sparkWave;

    [SerializeField]
    protected ParticleSystem _starFlashEffect;

    [SerializeField]
    protected ParticleSystem _sparkWait;

    [SerializeField]
    protected ParticleSystem _fireSpark;

    [SerializeField]
    protected Transform _sparkWaitBall;

    [SerializeField]
    protected ColorObject _shield;

    [SerializeField]
    private MiniGameWin _winTxt;

    /// <summary>
    /// Captured in Awake so Init can move the avatar back after hit animations have moved it.
    /// </summary>
    private Vector3 _defaultAvatarAnimationPosition;

    /// <summary>
    /// Captured in Awake so Init can move the background back after hit animations have scrolled
    /// it.
    /// </summary>
    private Vector3 _defaultBgAnimationPosition;

    /// <summary>
    /// Null until Setup adds and fetches the component; CoBatting uses it for the batter shake
    /// loops.
    /// </summary>
    protected MotionObject _batterContainerMotion;

    /// <summary>
    /// Empty for right-handed pitches and "Left" for left ones; it is appended to the DefenceStand
    /// and SetPosition animation names, so a left pitch plays, for example, "SetPositionLeft".
    /// </summary>
    protected string _animNameSuffix = string.Empty;

    protected MiniGameBattingUIController _battingUiController;

    protected MiniGameBattingController _battingController;

    /// <summary>
    /// Set true at the start of CoBatting and false at its end; the override isPlaying reports it.
    /// </summary>
    protected bool _isPlaying;

    protected override MiniGameAvatar _avatarAnimation
    {
        get
        {
            return this._battingAvatarAnimation;
        }
    }

    protected override MiniGameBackGround _bgAnimation
    {
        get
        {
            return this._battingBgAnimation;
        }
    }

    /// <summary>
    /// Filled in Setup from the mini game state; CoReady indexes it with the state's actionCount to
    /// pick each pitch.
    /// </summary>
    List<ThrowType> _throwTypes;

    /// <summary>
    /// Chosen in CoReady, falling back to FastBall1 when actionCount lies outside _throwTypes.
    /// </summary>
    ThrowType _currentThrowType;

    /// <summary>
    /// True when the current throw type's integer value is 500 or more; decides left-hand pitcher
    /// animations and the avatar offset.
    /// </summary>
    bool _isLeftThrow;

    /// <summary>
    /// Set through SetChargePointUse; while true, CoThrow skips its strike presentation when the
    /// ball finishes unhit.
    /// </summary>
    bool _isChargePointUse;

    /// <summary>
    /// Reads the ball component's throw type, not _currentThrowType, so the two can differ if the
    /// ball has not been given the current pitch.
    /// </summary>
    public ThrowType throwType
    {
        get
        {
            return this._battingBallAnimation.throwType;
        }
    }

    /// <summary>
    /// Hides the shield at zero alpha and the waiting spark ball before any play, and records the
    /// avatar and background start positions for Init.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        this._shield.alpha = 0f;
        this._shield.gameObject.SetActive(false);
        this._sparkWaitBall.gameObject.SetActive(false);
        this._defaultAvatarAnimationPosition = this._battingAvatarAnimation.transform.localPosition;
        this._defaultBgAnimationPosition = this._battingBgAnimation.transform.localPosition;
    }

    /// <summary>
    /// Puts the avatar and background back at the positions Awake recorded, so Awake must run
    /// before Init.
    /// </summary>
    public override void Init()
    {
        base.Init();
        this._battingAvatarAnimation.transform.localPosition = _defaultAvatarAnimationPosition;
        this._battingBgAnimation.transform.localPosition = _defaultBgAnimationPosition;
    }

    /// <summary>
    /// Maps the ball's ActionResultType to a cut-in category. The three Hit directions give Good,
    /// the three Homerun and three PrecisionHomerun directions give Excellent, Miss gives Miss, and
    /// anything else, None included, gives None. For example HomerunLeft maps to Excellent, and
    /// GetScore passes that category to CalculateDamage.
    /// </summary>
    public override MiniGameCutin.ResultType resultType
    {
        get
        {
            ActionResultType resultType = this._battingBallAnimation.resultType;
            if (resultType == ActionResultType.HitLeft || resultType == ActionResultType.HitCenter || resultType == ActionResultType.HitRight)
            {
                return MiniGameCutin.ResultType.Good;
            }
            if (resultType == ActionResultType.HomerunLeft || resultType == ActionResultType.HomerunCenter || resultType == ActionResultType.HomerunRight || resultType == ActionResultType.PrecisionHomerunLeft || resultType == ActionResultType.PrecisionHomerunCenter || resultType == ActionResultType.PrecisionHomerunRight)
            {
                return MiniGameCutin.ResultType.Excellent;
            }
            if (resultType == ActionResultType.Miss)
            {
                return MiniGameCutin.ResultType.Miss;
            }
            if (resultType != ActionResultType.None)
            {
                return MiniGameCutin.ResultType.None;
            }
            return MiniGameCutin.ResultType.None;
        }
    }

    public override MiniGameAnimationController.ActionResultType actionResultType
    {
        get
        {
            return this._battingBallAnimation.resultType;
        }
    }

    public override bool isPlaying
    {
        get
        {
            return this._isPlaying;
        }
    }

    /// <summary>
    /// Cleared when CoBatting starts and set again 0.3 seconds after a hit's effects begin, or when
    /// a miss finishes.
    /// </summary>
    public bool canShowCombo { get; protected set; }

    public void SetChargePointUse(bool chargePointUse)
    {
        _isChargePointUse = chargePointUse;
    }

    /// <summary>
    /// Casts the base controllers to their batting types; passing any other type throws
    /// InvalidCastException. The avatar's Setup receives SetupComplete as its callback, which
    /// resets the pitcher and batter poses.
    /// </summary>
    public override void Setup(MiniGameUIController uiController, MiniGameController controller, MiniGameAnimationController.OnCompleteDelegate onSetupComplete)
    {
        base.Setup(uiController, controller, onSetupComplete);
        // as the prefab held it: the batter's container carried its motion
        this._batterContainer.gameObject.AddComponent<MotionObject>();
        this._batterContainerMotion = this._batterContainer.gameObject.GetComponent<MotionObject>();
        this._battingUiController = (MiniGameBattingUIController)uiController;
        this._battingController = (MiniGameBattingController)controller;
        MinigameType miniGameType = this._state.miniGame.miniGameType;
        int difficulty = this._state.miniGame.difficulty;

        //投げる球の設定
        _throwTypes = this._state.miniGame.GetBallThrowTypes(miniGameType, difficulty);
        _battingBallAnimation.Setup(_throwTypes);

        _battingAvatarAnimation.Setup(SetupComplete);

        // Only the first throw decides the starting left-hand state here. CoReady recomputes it
        // for every pitch, so a list that opens with a value of 500 or more starts with the "Left"
        // suffix.
        if (_throwTypes.Count > 0 && (int)_throwTypes[0] >= 500)
        {
            _isLeftThrow = true;
            _animNameSuffix = "Left";
        }

        _battingAvatarAnimation.SetOffset(_isLeftThrow);
    }

    /// <summary>
    /// Reset runs before the base completion so the avatars are already in their starting poses.
    /// </summary>
    protected override void SetupComplete()
    {
        this.Reset();
        base.SetupComplete();
    }

    // バッティングの投げる前のセットアップ
    public IEnumerator CoReady(int count, bool isChanceTime = false)
    {
        // The left-hand state is cleared each pitch and rebuilt from this pitch's throw type, so a
        // left pitch does not carry over into a following right-handed one.
        _isLeftThrow = false;
        _animNameSuffix = string.Empty;
        _currentThrowType = ThrowType.FastBall1;

        string readyAnime = NpcAvatarAnimation.AnimationName.PitchingReady.ToString();
        int actionCount = this._state.miniGame.actionCount;

        // An actionCount outside the list keeps FastBall1 and the plain ready animation. With
        // three throw types, actionCount 3 takes this fallback.
        if (actionCount >= 0 && actionCount < _throwTypes.Count)
        {
            _currentThrowType = _throwTypes[actionCount];

            if ((int)_currentThrowType >= 500)
            {
                readyAnime = NpcAvatarAnimation.AnimationName.InukaiPitchingReadyLeft.ToString();
                _isLeftThrow = true;
                _animNameSuffix = "Left";
            }

            // For BattingKunio and BattingRiki the ready animation is replaced by their own, even
            // when the left-hand branch above ran; _isLeftThrow and the suffix stay set.
            switch (this._state.miniGame.miniGameType)
            {
                case MinigameType.BattingKunio:
                    readyAnime = NpcAvatarAnimation.AnimationName.KunioPitchingReady.ToString();
                    break;
                case MinigameType.BattingRiki:
                    readyAnime = NpcAvatarAnimation.AnimationName.RikiPitchingReady.ToString();
                    break;
            }
        }

        // The lambda's onPlayFinish clears this captured local, so the WaitWhile below holds the
        // coroutine until the special-move cut-in scene has played and been removed.
        bool isWaiting = false;

        // イベントアイテム摸倣の時は専用の演出を挿入する
        if (_currentThrowType.IsSpecialMove())
        {
            isWaiting = true;
            var param = new EventCutInAnimationScene.EventCutInAnimParam();
            param.assetbundleName = GetSpecialMoveCutinABName(_currentThrowType);

            param.onPlayFinish = () =>
            {
                isWaiting = false;
                SceneManager.Instance.RemoveScene<EventCutInAnimationScene>(false);
            };
            SceneManager.Instance.AddScene<EventCutInAnimationScene>(null, param, false);
        }

        yield return new WaitWhile(() =>
        {
            return isWaiting;
        });

        // Chance time adds a sequence before the ready pose. The shield fades in over 0.3 seconds
        // and the banner follows after 0.4 seconds and stays 1.5 seconds. After 0.5 more seconds
        // the batter plays SkillUpBatter, and 0.6 seconds later the pitcher moves, 3.0 seconds in
        // all.
        if (isChanceTime)
        {
            this._shield.gameObject.SetActive(true);
            this._shield.ChangeAlpha(1, 0.3f, null, EaseType.Linear);
            yield return new WaitForSeconds(0.4f);
            this._battingUiController.common.ShowChanceTime();
            yield return new WaitForSeconds(1.5f);
            this._battingUiController.common.HideChanceTime();
            this._battingAvatarAnimation.PlaySpecialItemEffect();
            yield return new WaitForSeconds(0.5f);
            this._battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.SkillUpBatter);
            yield return new WaitForSeconds(0.6f);
        }
        this._battingAvatarAnimation.pitcher.Play(readyAnime, BaseAvatarAnimation.Direction.FrontLeft);
        // The offset is applied again now that this pitch's left-hand flag is known.
        this._battingAvatarAnimation.SetOffset(_isLeftThrow);
    }

    // バッティングの投げるアニメーション
    public IEnumerator CoThrow(int count, MiniGameBattingBall.ThrowBallCallBack throwBall, bool isChanceTime = false)
    {
        // After a 0.2 second delay the batter leaves BattingStay for the ready pose, but only if
        // that was its last animation. The loop below waits for the pitcher's ready animation to
        // end before the pitch is thrown.
        yield return new WaitForSeconds(0.2f);
        if (this._battingAvatarAnimation.batter.lastAnimationName == PlayerAvatarAnimation.AnimationName.BattingStay.ToString())
        {
            this._battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryReady);
        }

        while (this._battingAvatarAnimation.pitcher.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        string summaryAnime = NpcAvatarAnimation.AnimationName.PitchingSummary.ToString();

        // Order decides the pitch animation: the left variant first, then SkyDragonBall overrides
        // it, then BattingKunio and BattingRiki override both. For example a SkyDragonBall in
        // BattingKunio plays KunioPitchingSummary.
        if (_isLeftThrow)
        {
            summaryAnime = NpcAvatarAnimation.AnimationName.InukaiPitchingSummaryLeft.ToString();
        }

        switch (_currentThrowType)
        {
            case ThrowType.SkyDragonBall:
                {
                    summaryAnime = NpcAvatarAnimation.AnimationName.SkyDragonSummary.ToString();
                    break;
                }
        }

        switch (this._state.miniGame.miniGameType)
        {
            case MinigameType.BattingKunio:
            case MinigameType.BattingRiki:
                summaryAnime = NpcAvatarAnimation.AnimationName.KunioPitchingSummary.ToString();
                break;
        }
        this._battingAvatarAnimation.pitcher.Play(summaryAnime, BaseAvatarAnimation.Direction.FrontLeft);
        // The ball gets the caller's throwBall callback; its isPlaying is polled below to know
        // when the flight ends.
        this._battingBallAnimation.Throw(isChanceTime, throwBall);

        switch (_currentThrowType)
        {
            case ThrowType.PenerateBall:
            case ThrowType.UpperBall:
                SoundManager.Instance.PlaySE(SeId.KunioSpecialBall, 0);
                break;
        }

        // If this coroutine was started on this component, Batting's StopAllCoroutines ends it
        // while it waits here. The strike presentation below then plays only when the ball
        // completes its flight without a Batting call.
        while (this._battingBallAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        //チャージポイント使用時とチャンスタイムのときは表示を切り替えるはずなのでSTRIKE表示は行わない
        if (!isChanceTime && !_isChargePointUse) {
            // Besides the strike shake, text and sound, this path ends the special item effect and
            // hides the shield that chance time showed in CoReady.
            this._battingController.ShakeCamera(60f);
            this._battingUiController.ShowOnomatopeStrike();
            this._line.Play(0.3f);
            SoundManager.Instance.PlaySE(SeId.GameDefenseCatchBig, 0);
            _battingAvatarAnimation.StopSpecialItemEffect();
            this._shield.gameObject.SetActive(false);
            this._shield.alpha = 0;
        }
    }

    /// <summary>
    /// Maps five special throw types to the asset bundle names of their cut-in scenes; every other
    /// throw type gets an empty string.
    /// </summary>
    private string GetSpecialMoveCutinABName(ThrowType throwType)
    {
        switch (throwType)
        {
            case ThrowType.RainDragonBall:
                return "inukai_1_rain_dragon_ball_cut_in";
            case ThrowType.FlyDragonBall:
                return "inukai_2_fly_dragon_ball_cut_in";
            case ThrowType.SkyDragonBall:
                return "inukai_3_sky_dragon_ball_cut_in";
            case ThrowType.WhiteDragonBall:
                return "inukai_4_white_dragon_ball_cut_in";
            case ThrowType.GaryoTenseiBall:
                return "inukai_5_garyo_tensei_ball_cut_in";
        }
        return string.Empty;
    }

    /// <summary>
    /// StopAllCoroutines halts every coroutine started on this MonoBehaviour, including an earlier
    /// CoBatting, which leaves _isPlaying as it was.
    /// </summary>
    public void StopAnimation()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Pauses the ball mid-flight; it is hidden only once it has passed the just-timing point, so
    /// an earlier ball stays visible behind the charge point presentation.
    /// </summary>
    public void ChargePointUseBefore()
    {
        _battingBallAnimation.Pause();
        if (_battingBallAnimation.isAfterJustTiming)
        {
            _battingBallAnimation.HideBall();
        }
    }

    /// <summary>
    /// Expects ChargePointUseBefore to have paused the ball. If the ball has not reached just
    /// timing, it resumes and is polled each frame until it does. Either way it ends paused,
    /// stopped and hidden.
    /// </summary>
    public IEnumerator CoChargePointUseAfter()
    {
        if (!_battingBallAnimation.isAfterJustTiming)
        {
            _battingBallAnimation.Resume();
            while (!_battingBallAnimation.isAfterJustTiming)
            {
                yield return 0;
            }
        }
        _battingBallAnimation.Pause();
        _battingBallAnimation.Stop();
        _battingBallAnimation.HideBall();
    }

    public void Batting(bool isChanceTime, bool isChargePointUse, bool isWhiff, MiniGameAnimationController.ActionResultType actionResultType)
    {
        this.StopAnimation();
        // Existing coroutines are stopped first so a waiting CoThrow cannot show a strike, and an
        // earlier CoBatting cannot overlap this one.
        StartCoroutine(CoBatting(isChanceTime, isChargePointUse, isWhiff, actionResultType));
    }

    /// <summary>
    /// Runs three stages: an optional windup (chance time or a short hit freeze), then the hit or
    /// miss presentation, then clearing _isPlaying and setting canShowCombo. The result comes from
    /// the caller's actionResultType, not from the ball.
    /// </summary>
    private IEnumerator CoBatting(bool isChanceTime, bool isChargePointUse, bool isWhiff, MiniGameAnimationController.ActionResultType actionResultType)
    {
        _isPlaying = true;
        this.canShowCombo = false;
        MiniGameAnimationController.ActionResultType resultType = actionResultType;
        this._battingAvatarAnimation.StopSpecialItemEffect();
        // Chance time takes this windup even for a Miss. The ball is frozen and hidden while the
        // batter holds the hit pose and the spark ball shakes for about 1.2 seconds, then a
        // stronger shake and fire sparks follow.
        if (isChanceTime)
        {
            SoundManager.Instance.PlaySE(SeId.EventBatSpark, 0);
            _battingBallAnimation.Pause();
            _battingBallAnimation.Stop();
            _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryHitPose);
            _sparkWait.Play();
            _sparkWaitBall.gameObject.SetActive(true);
            _battingBallAnimation.HideBall();
            // Setup comes before the first ShakeLoop; the hit branch below relies on the motion
            // already being usable.
            _batterContainerMotion.Setup();
            _batterContainerMotion.ShakeLoop(5f, 0.01f);

            yield return new WaitForSeconds(0.6f);
            SoundManager.Instance.PlaySE(SeId.GaugeUp, 2);
            _starFlashEffect.Clear();
            _starFlashEffect.Play();
            yield return new WaitForSeconds(0.6f);
            _sparkWait.Stop();
            _sparkWait.Clear();

            //カメラの振動を変える(チャンス時は振動を強くする)
            _battingController.ShakeCamera(80f);

            _batterContainerMotion.ShakeStop();
            _sparkWaitBall.gameObject.SetActive(false);

            _fireSpark.Play();
            _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
        }
        else if (resultType != MiniGameAnimationController.ActionResultType.Miss)
        {
            _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryHitPose);
            this._battingBallAnimation.HideBall();

            switch (resultType)
            {
                case ActionResultType.HomerunLeft:
                case ActionResultType.HomerunCenter:
                case ActionResultType.HomerunRight:
                case ActionResultType.PrecisionHomerunLeft:
                case ActionResultType.PrecisionHomerunCenter:
                case ActionResultType.PrecisionHomerunRight:

                    //カメラの振動を変える
                    _battingController.ShakeCamera(80f);
                    _batterContainerMotion.ShakeLoop(5f, 0.01f);
                    yield return new WaitForSeconds(0.1f);
                    break;

                case ActionResultType.HitLeft:
                case ActionResultType.HitCenter:
                case ActionResultType.HitRight:

                    //カメラの振動を変える
                    _battingController.ShakeCamera(40f);
                    _batterContainerMotion.ShakeLoop(3f, 0.01f);
                    yield return new WaitForSeconds(0.05f);
                    break;
            }

            // The shake stops and the ball hidden above is shown again before the follow-through
            // pose.
            _batterContainerMotion.ShakeStop();
            this._battingBallAnimation.ShowBall();

            _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
        }

        //ヒット、ホームラン時
        if (resultType != MiniGameAnimationController.ActionResultType.Miss)
        {
            // The shield is hidden here because the strike path in CoThrow, which also hides it,
            // does not run on a hit.
            _shield.gameObject.SetActive(false);
            _shield.alpha = 0;

            // Points the direction line and tilts the animation container for the hit direction
            // before the ball and avatar animations start.
            SetHittingPosition(resultType);

            // Stopping all sound effects first cuts off the pitch sounds, such as
            // KunioSpecialBall, before the hit sound plays.
            SoundManager.Instance.StopAllSE();

            switch (resultType)
            {
                case ActionResultType.HitLeft:
                case ActionResultType.HitCenter:
                case ActionResultType.HitRight:
                    SoundManager.Instance.PlaySE(SeId.GameBatterHit, 0);
                    break;

                case ActionResultType.HomerunLeft:
                case ActionResultType.HomerunCenter:
                case ActionResultType.HomerunRight:
                case ActionResultType.PrecisionHomerunLeft:
                case ActionResultType.PrecisionHomerunCenter:
                case ActionResultType.PrecisionHomerunRight:
                    SoundManager.Instance.PlaySE(SeId.GameBatterHomerun, 0);
                    this._battingUiController.ShowOnomatopeHomerun();
                    break;
            }

            // Defaults to AirBurst with no wave. With a charge point, Red item data selects
            // RedSpark plus the wave, Blue selects BlueSpark without it, and other types or null
            // data keep AirBurst.
            bool isShowWave = false;
            BattingHitEffectType hitEffectType = BattingHitEffectType.AirBurst;
            //チャージポイント使用時のエフェクト表示判定
            if (isChargePointUse)
            {
                var state = MiniGameHelper.GetMiniGameState();
                if (_state.miniGame != null)
                {
                    EventGameItemLargeData data = state.miniGame.eventItemData;
                    if (data != null)
                    {
                        if (data.chargePointAnimationType == EventGameItemLargeData.AnimationType.Red)
                        {
                            hitEffectType = BattingHitEffectType.RedSpark;
                            isShowWave = true;
                        }
                        else if (data.chargePointAnimationType == EventGameItemLargeData.AnimationType.Blue)
                        {
                            hitEffectType = BattingHitEffectType.BlueSpark;
                        }
                    }
                }
            }

            switch (hitEffectType)
            {
                case BattingHitEffectType.AirBurst:
                    _airBurstEffect.Play();
                    break;
                case BattingHitEffectType.RedSpark:
                    _redSparkEffect.Play();
                    break;
                case BattingHitEffectType.BlueSpark:
                    _blueSparkEffect.Play();
                    break;
            }

            //波演出表示判定
            if(isShowWave && _sparkWave != null)
            {
                _sparkWave.Clear();
                _sparkWave.Play();
            }
            
            this._battingBallAnimation.Hit(resultType, isChanceTime, 1);
            this._battingBallAnimation.ShowBall();
            this._line.Play(0.3f);
            this._battingAvatarAnimation.Play(resultType);
            this._battingBgAnimation.Play(resultType);

            yield return new WaitForSeconds(0.3f);
            // ONE FINISHなどがでるタイミング
            this.canShowCombo = true;

            // The pitcher turns to DefenceStand facing BackLeft, for example "DefenceStandLeft" on
            // a left pitch. The loop then holds the coroutine until the ball's hit flight ends.
            this._battingAvatarAnimation.pitcher.Play(NpcAvatarAnimation.AnimationName.DefenceStand.ToString() + _animNameSuffix, BaseAvatarAnimation.Direction.BackLeft);
            while (this._battingBallAnimation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // 空振り時
            this._line.Play(0.3f);
            // When isWhiff is true the batter finishes the swing now, and the catch sound plays
            // once the ball stops. The strike text follows in every miss.
            if (isWhiff)
            {
                this._battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
            }
            _shield.gameObject.SetActive(false);
            _shield.alpha = 0;

            while (this._battingBallAnimation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            if (isWhiff)
            {
                SoundManager.Instance.PlaySE(SeId.GameDefenseCatchBig, 0);
            }

            this._battingUiController.ShowOnomatopeStrike();

            yield return new WaitForSeconds(0.3f);
        }

        // Every path that reaches the end clears _isPlaying and allows the combo display.
        _isPlaying = false;
        this.canShowCombo = true;
    }

    /// <summary>
    /// Sets the direction line's position and scale and the container's tilt for each result. Left
    /// results tilt by -6 degrees and right ones by 6. Center results stay level for a hit and tilt
    /// -2 for a home run. Precision home runs only tilt, so the line keeps its previous placement,
    /// and results not listed change nothing.
    /// </summary>
    protected void SetHittingPosition(ActionResultType resultType)
    {
        //ヒット
        switch (resultType)
        {
            case ActionResultType.HitCenter:
                _line.transform.localPosition = new Vector3(100, 30, 0);

                _line.transform.localScale = new Vector3(6, 2, 1);
                _animationContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);
                break;

            case ActionResultType.HomerunCenter:
                _line.transform.localPosition = new Vector3(158, 166, 0);

                _line.transform.localScale = new Vector3(5, 3, 1);
                _animationContainer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -2));

                break;

            case ActionResultType.PrecisionHomerunCenter:

                _animationContainer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -2));
                break;

            case ActionResultType.HitLeft:
                _line.transform.localPosition = new Vector3(-30, 30, 0);

                _line.transform.localScale = new Vector3(6, 2, 1);
                _animationContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);
                break;

            case ActionResultType.HomerunLeft:

                _line.transform.localPosition = new Vector3(-30, 60, 0);

                _line.transform.localScale = new Vector3(6, 2, 1);
                _animationContainer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -6));
                break;

            case ActionResultType.PrecisionHomerunLeft:

                _animationContainer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -6));
                break;

            case ActionResultType.HitRight:

                _line.transform.localPosition = new Vector3(250, 30, 0);
                _line.transform.localScale = new Vector3(6, 2, 1);
                _animationContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);
                break;

            case ActionResultType.HomerunRight:
                _line.transform.localPosition = new Vector3(250, 30, 0);
                _line.transform.localScale = new Vector3(6, 2, 1);
                _animationContainer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 6));

                break;

            case ActionResultType.PrecisionHomerunRight:

                _animationContainer.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 6));
                break;
        }
    }

    public void Swing(MiniGameAnimationController.OnCompleteDelegate onComplete)
    {
        // Hands the swing to the avatar, which calls onComplete.
        this._battingAvatarAnimation.SwingBatter(onComplete);
    }

    public void SwingMiss()
    {
        // Plays the avatar's batting motion with no completion callback.
        this._battingAvatarAnimation.BattingBatter();
    }

    public override IEnumerator CoShowWin(bool isBoss = false)
    {
        // Avatar and background win animations start together; the text appears only after both
        // report they have stopped playing.
        this._avatarAnimation.ShowWin();
        this._bgAnimation.ShowWin();

        while (this._avatarAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        while (this._bgAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        this._winTxt.Show(isBoss);
    }

    /// <summary>
    /// The category from resultType is passed as is, so a Miss or None result reaches
    /// CalculateDamage with that category.
    /// </summary>
    public override int GetScore()
    {
        // スコアは飛距離とヒットの結果のみで算出
        return this.CalculateDamage(this._battingBallAnimation.damageRate, this.resultType);
    }

    // EXCELLENTを取ったときのダメージ
    public override int GetExcellentScore()
    {
        // スコアは飛距離とヒットの結果のみで算出
        return this.CalculateDamage(this._battingBallAnimation.damageRate, MiniGameCutin.ResultType.Excellent);
    }

    // GOODを取ったときのダメージ
    public override int GetGoodScore()
    {
        // スコアは飛距離とヒットの結果のみで算出
        return this.CalculateDamage(this._battingBallAnimation.damageRate, MiniGameCutin.ResultType.Good);
    }

    /// <summary>
    /// Uses a fixed rate of 1 and the Excellent category, independent of the ball's flight.
    /// </summary>
    public int GetChargePointScore()
    {
        return this.CalculateDamage(1, MiniGameCutin.ResultType.Excellent);
    }

    public override void ResetResultType()
    {
        // Clears the ball's last result through its own method, as the base contract for resetting
        // the result requires.
        this._battingBallAnimation.ResutLastAnimationName();
    }

    public override void Reset()
    {
        // State is fetched through MiniGameHelper rather than _state. The pitcher returns to
        // SetPosition plus the current suffix, except BattingKunio and BattingRiki, which use
        // KunioSetPosition with no suffix. The batter returns to BattingStay facing BackRight.
        base.Reset();
        MiniGameState state = MiniGameHelper.GetMiniGameState();

        string pitcherAnimeName = NpcAvatarAnimation.AnimationName.SetPosition.ToString() + _animNameSuffix;
        switch (state.miniGame.miniGameType)
        {
            case MinigameType.BattingKunio:
            case MinigameType.BattingRiki:
                pitcherAnimeName = NpcAvatarAnimation.AnimationName.KunioSetPosition.ToString();
                break;
        }
        this._battingAvatarAnimation.pitcher.Play(pitcherAnimeName, BaseAvatarAnimation.Direction.FrontLeft);

        this._battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingStay, BaseAvatarAnimation.Direction.BackRight);
    }

    public delegate void OnBattingCompleteDelegate();

    /// <summary>
    /// Hit effect choices for CoBatting: AirBurst by default, RedSpark or BlueSpark from the charge
    /// point item's animation type.
    /// </summary>
    public enum BattingHitEffectType
    {
        AirBurst,
        RedSpark,
        BlueSpark
    }

    //チャンス演出バッティングモードスイッチング処理
    public void SwitchBattingMode(MinigameBattingMode mode)
    {
        // Forwards the mode to the ball, which holds the behaviour for each mode.
        _battingBallAnimation.SwitchBattingMode(mode);
    }
}
