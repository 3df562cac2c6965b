/*
 * Drives the snowball-fight presentation by turning avatar, ball, background, shield and
 * line-effect animations into coroutines that the game controller yields on. Most calls are passed
 * on to the serialized avatar component, which also holds the round's result type, target location
 * and point rate. Scores, the ActionResultType mapping and the choice of line effect all read that
 * shared state. Setup has to run first, because it casts and stores the snowball UI controller
 * that the chance-time ready sequence uses. ThrowPlayer stops every coroutine running on this
 * component before it starts, so a throw cuts off any ready or rival sequence still in progress.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class MiniGameSnowBallFightAnimationController : MiniGameAnimationController
{
    //--------------------------------------
    // delegate定義
    //--------------------------------------
    public delegate void OnThrowDelegate();

    //--------------------------------------
    // [SerializeField]
    //--------------------------------------
    [SerializeField] private MiniGameSnowBallFightBackGround _snowBallBgAnimation;
    /// <summary>
    /// Most calls go to this component, and its resultType, location and pointRate feed scoring,
    /// the background play and the line effect.
    /// </summary>
    [SerializeField] private MiniGameSnowBallFightAvatar _snowBallAvatarAnimation;
    [SerializeField] private MiniGameSnowBallFightBall _snowBallFightBall;
    /// <summary>
    /// Shown only during chance-time sequences, where it fades to 0.6 alpha over 0.3 seconds and
    /// fades back over 0.1 seconds; Setup starts it at zero alpha.
    /// </summary>
    [SerializeField] private ColorObject _shield;
    /// <summary>
    /// One effect per target location; ShowLineEffect picks the one that matches the avatar's
    /// current location.
    /// </summary>
    [SerializeField] private LineRadiationObject _centerLineEffect;
    [SerializeField] private LineRadiationObject _leftTopLineEffect;
    [SerializeField] private LineRadiationObject _rightTopLineEffect;


    /// <summary>
    /// Set by the cast in Setup and null before it, so CoReadyPlayer's chance-time branch needs
    /// Setup to have run.
    /// </summary>
    private MiniGameSnowBallFightUIController _snowUiController;


    //--------------------------------------
    // get/set プロパティ
    //--------------------------------------
    protected override MiniGameBackGround _bgAnimation
    {
        get { return _snowBallBgAnimation; }
    }

    protected override MiniGameAvatar _avatarAnimation
    {
        get { return _snowBallAvatarAnimation; }
    }

    public override MiniGameCutin.ResultType resultType
    {
        get { return _snowBallAvatarAnimation.resultType; }
    }

    public override ActionResultType actionResultType
    {
        get
        {
            // Any ResultType other than Good or Excellent falls through to Miss, so an unlisted
            // value scores as a miss.
            switch (resultType)
            {
                case MiniGameCutin.ResultType.Miss:
                    return ActionResultType.Miss;

                case MiniGameCutin.ResultType.Good:
                    return ActionResultType.Good;

                case MiniGameCutin.ResultType.Excellent:
                    return ActionResultType.Excellent;

                default:
                    return ActionResultType.Miss;
            }
        }
    }

    public MiniGameSnowBallFightResultDefinition.Location location
    {
        get { return _snowBallAvatarAnimation.location; }
    }

    //--------------------------------------
    // public関数
    //--------------------------------------
    public override void Setup(MiniGameUIController uiController, MiniGameController controller, OnCompleteDelegate onSetupComplete)
    {
        base.Setup(uiController, controller, onSetupComplete);
        // The cast throws if the game passes a UI controller of another type.
        _snowUiController = (MiniGameSnowBallFightUIController)uiController;

        // The avatar gets SetupComplete as its completion callback, so this setup finishes when
        // the avatar's setup does.
        _snowBallAvatarAnimation.Setup(SetupComplete);
        _shield.alpha = 0;
    }

    public void StartShow()
    {
        _snowBallAvatarAnimation.StartShow();
    }

    public void StartHide()
    {
        _snowBallAvatarAnimation.StartHide();
    }

    public IEnumerator CoLeapUp(bool isChanceTime)
    {
        yield return StartCoroutine(_snowBallAvatarAnimation.CoLeapUp());
    }

    public IEnumerator CoThrowReadyRival()
    {
        yield return StartCoroutine(_snowBallAvatarAnimation.CoThrowReadyRival());
    }

    /// <summary>
    /// Order matters: the target hides, the rival throws, the ball flies to the avatar's location,
    /// and only when that flight ends does the hit land on the player and the rival hide.
    /// </summary>
    public IEnumerator CoThrowRival()
    {
        _snowBallAvatarAnimation.HideTarget();

        _snowBallAvatarAnimation.ThrowRival();
        
        yield return StartCoroutine(_snowBallFightBall.CoThrowRival(_snowBallAvatarAnimation.location));
        
        _snowBallAvatarAnimation.HitPlayer();

        _snowBallAvatarAnimation.HideRival();
        
    }

    /// <summary>
    /// Returns the Coroutine so the caller can yield on it directly, as CoEnemy does.
    /// </summary>
    public Coroutine ReadyPlayer(bool isChanceTime)
    {
        return StartCoroutine(CoReadyPlayer(isChanceTime));
    }

    private IEnumerator CoReadyPlayer(bool isChanceTime)
    {
        if (isChanceTime)
        {
            _shield.gameObject.SetActive(true);
            _shield.ChangeAlpha(0.6f, 0.3f);
            // Chance-time timeline: shield fade starts, the banner appears 0.4 s later and stays
            // 1.5 s, then the avatar's chance-time start plays before the shield is turned off.
            yield return new WaitForSeconds(0.4f);
            _snowUiController.common.ShowChanceTime();
            yield return new WaitForSeconds(1.5f);
            _snowUiController.common.HideChanceTime();
            yield return StartCoroutine(_snowBallAvatarAnimation.CoStartChanceTimePlayer());
            _shield.ChangeAlpha(0, 0.1f);
            _shield.gameObject.SetActive(false);
        }
        else
        {
            _snowBallAvatarAnimation.ReadyPlayer();
        }
    }

    public Coroutine ThrowPlayer(bool isChanceTime, MiniGameCutin.ResultType resultType)
    {
        // Cancels any ready or rival coroutine still running here, and the avatar's own animation,
        // so the throw begins at once even when the tap interrupts.
        StopAllCoroutines();
        _snowBallAvatarAnimation.Stop();
        return StartCoroutine(CoThrowPlayer(isChanceTime, resultType));
    }

    private IEnumerator CoThrowPlayer(bool isChanceTime, MiniGameCutin.ResultType resultType)
    {
        _snowBallAvatarAnimation.StopEnemy();
        if (isChanceTime)
        {
            _shield.gameObject.SetActive(true);
            _shield.ChangeAlpha(0.6f, 0.3f);
            yield return new WaitForSeconds(0.2f);
            _snowBallAvatarAnimation.HideJustTime();
            yield return StartCoroutine(_snowBallAvatarAnimation.CoReadyChanceTimePlayer());
            _snowBallAvatarAnimation.ThrowPlayer();
            yield return new WaitForSeconds(0.2f);
            _snowBallBgAnimation.Play(_snowBallAvatarAnimation.location);
            _shield.ChangeAlpha(0, 0.1f);
            _shield.gameObject.SetActive(false);
        }
        else
        {
            _snowBallAvatarAnimation.ThrowPlayer();
            _snowBallAvatarAnimation.StopTarget();
            yield return new WaitForSeconds(0.2f);
            // In normal play the background reacts only to an Excellent throw; the chance-time
            // branch plays it on every throw.
            if (resultType == MiniGameCutin.ResultType.Excellent)
            {
                _snowBallBgAnimation.Play(_snowBallAvatarAnimation.location);
            }
            _snowBallAvatarAnimation.HideJustTime();
        }

        // Both branches end the same way: the target hides and the ball flight, which gets the
        // result type, is awaited.
        _snowBallAvatarAnimation.HideTarget();
        yield return StartCoroutine(_snowBallFightBall.CoThrowBall(_snowBallAvatarAnimation.location, resultType));
    }

    public void Hit(MiniGameCutin.ResultType resultType)
    {
        _snowBallAvatarAnimation.HitEnemy(resultType);
    }

    public void MissHide()
    {
        _snowBallAvatarAnimation.MissHideEnemy();
    }

    public void ThrowTeammateCombo(MiniGameCutin.ResultType resultType)
    {
        _snowBallAvatarAnimation.ThrowTeammateCombo(resultType);
    }

    public void HitComplete()
    {
        _snowBallAvatarAnimation.HitCompleteEnemy();
    }

    public void ThrowAnotherBall()
    {
        _snowBallAvatarAnimation.ThrowAnotherBall();
    }

    public void ChangeSpeedAnotherBall(float speed)
    {
        _snowBallAvatarAnimation.ChangeSpeedAnotherBall(speed);
    }

    public void StopAnotherBall()
    {
        _snowBallAvatarAnimation.StopAnotherBall();
    }

    public void ShowLineEffect()
    {
        // A location outside these three cases plays no effect.
        switch (_snowBallAvatarAnimation.location)
        {
            case MiniGameSnowBallFightResultDefinition.Location.Center:
                _centerLineEffect.Play(0.3f);
                break;
            case MiniGameSnowBallFightResultDefinition.Location.LeftTop:
                _leftTopLineEffect.Play(0.3f);
                break;
            case MiniGameSnowBallFightResultDefinition.Location.RightTop:
                _rightTopLineEffect.Play(0.3f);
                break;
        }
    }

    public override int GetScore()
    {
        // GetScore uses the avatar's current result, while the two methods below fix the result
        // type; the chance-time scoring uses those.
        return CalculateDamage(_snowBallAvatarAnimation.pointRate, resultType);
    }

    public override int GetExcellentScore()
    {
        return CalculateDamage(_snowBallAvatarAnimation.pointRate, MiniGameCutin.ResultType.Excellent);
    }

    public override int GetGoodScore()
    {
        return CalculateDamage(_snowBallAvatarAnimation.pointRate, MiniGameCutin.ResultType.Good);
    }

    public override System.Collections.Generic.List<PlayerAvatarAnimation> GetAvatarList()
    {
        return _snowBallAvatarAnimation.GetAvatarList();
    }
}
