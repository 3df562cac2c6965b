/*
 * Plays the home-run contest batting presentation on top of the inherited batting animation
 * controller. PlayBattingAnimation starts a coroutine that first plays a swing effect chosen by
 * the result type. It then plays either the hit/home-run result effect or the miss effect, and
 * keeps _isPlaying set for the whole run. GetDistance turns the derby settings and the ball's
 * damageRate into a distance. ShowPrecisionHomerun compares a distance with a threshold to upgrade
 * a centre home run to a precision one. ShowHomerunText separately pops the home-run text and
 * flies it to a target position.
 */
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

/// <summary>
///     ミニゲーム / ホームランコンテスト用のアニメーションを制御する
/// </summary>
public class MiniGameHomerunAnimationController : MiniGameBattingAnimationController
{
	// アニメーションの終了を通知するデリゲート
	public delegate void OnShowComplete();

	#region 定数

	// 会心の一撃のレート
	private const float PrecisionHomerunRate = 0.98f;

	#endregion

	#region フィールド

	/// <summary>
	/// Deactivated in Setup together with the other effect objects, so none of them show before a
	/// swing.
	/// </summary>
	[SerializeField]
	private UseSkillEffect _effect;

    // 会心の一撃時に使用するパーティクル
    [SerializeField]
    private AirBurstEffect _burstEffect;

    // 会心の一撃のパーティクル付きのボールGameObject
    [SerializeField]
    private GameObject _animSparkWaitBall;

    // ホームランの文字
    [SerializeField]
    private GameObject _homerun;
    #endregion

	/// <summary>
	/// Runs the base setup first, then hides the skill effect, the precision spark ball and the
	/// home-run text. The spark ball is turned back on only by the precision swing, and the text
	/// only by CoShowHomerunText.
	/// </summary>
	public override void Setup(
		MiniGameUIController uiController,
		MiniGameController controller,
		OnCompleteDelegate onSetupComplete
	)
	{
		base.Setup(uiController, controller, onSetupComplete);

		_effect.gameObject.SetActive(false);
        _animSparkWaitBall.SetActive(false);
        _homerun.SetActive(false);
	}

    /// <summary>
    /// 「ホームラン」の文字の表示
    /// </summary>
    /// <param name="targetPos">Target position.</param>
    /// <param name="callback">Callback.</param>
    public void ShowHomerunText(Vector3 targetPos, OnShowComplete callback = null)
    {
        // Runs as a coroutine on this component, so disabling the GameObject or calling
        // StopAllCoroutines halts the text mid-flight and the callback is then never invoked.
        StartCoroutine(CoShowHomerunText(targetPos, callback));
    }

    /// <summary>
    /// 「ホームラン」の文字の表示のコルーチン
    /// </summary>
    /// <param name="targetPos">Target position.</param>
    /// <param name="callback">Callback.</param>
    private IEnumerator CoShowHomerunText(Vector3 targetPos, OnShowComplete callback)
    {
        // Resets the text to the parent's origin before each show, because the previous run left
        // it at the target position at one tenth scale.
        _homerun.transform.localPosition = Vector3.zero;
        _homerun.transform.localScale = Vector3.one;
        _homerun.SetActive(true);

        // 入場アニメーション
        _homerun.transform.localScale = Vector3.zero;
        {
            // Pop-in: scale grows linearly from zero to 1.5 (z stays 1), then settles back to 1
            // with an ease-out.
            float entryAnimTime1 = 0.07f;
            HOTween.To(_homerun.transform, entryAnimTime1, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1f)).Ease(EaseType.Linear));
            yield return new WaitForSeconds(entryAnimTime1);
            float entryAnimTime2 = 0.03f;
            HOTween.To(_homerun.transform, entryAnimTime2, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutQuad));
            yield return new WaitForSeconds(entryAnimTime1);
        }
        yield return new WaitForSeconds(0.25f);

        // 移動アニメーション
        {
            // Tweens the world position (not localPosition) towards targetPos while shrinking to
            // 0.1; EaseInBack pulls back slightly before accelerating into the target.
            float moveAnimTime = 0.2f;
            Vector3 endScale = new Vector3(0.1f, 0.1f, 0.1f);
            HOTween.To(_homerun.transform, moveAnimTime, new TweenParms().Prop("position", targetPos).Prop("localScale", endScale).Ease(EaseType.EaseInBack));
            yield return new WaitForSeconds(moveAnimTime);
        }
        // Hidden before the callback runs, so the callback finds the text already gone.
        _homerun.SetActive(false);

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 「飛距離」の取得
    /// </summary>
    /// <returns>飛距離</returns>
    /// <param name="type">Type.</param>
    public float GetDistance(ActionResultType type)
    {
        // The derby thresholds are read fresh from the service state on every call, and damageRate
        // is read from the ball animation at call time.
        PracticeState state =PracticeDerbyServiceGenerated.New().GetState(); 
        float damageRate = _battingBallAnimation.damageRate;

        // Each case interpolates inside one distance band by damageRate and floors to one decimal
        // place. Example for HomerunCenter: distanceExcellent 120, distanceExcellentCenter 130 and
        // damageRate 0.537 give 120 + 10 * 0.537 = 125.37; times 10 that is 1253.7, floored to
        // 1253, so the result is 125.3.
        float diff;
        float distance;

        switch (type)
        {
            case ActionResultType.HomerunCenter:
                diff = state.derbyInfo.distanceExcellentCenter - state.derbyInfo.distanceExcellent;
                distance = Mathf.Floor((state.derbyInfo.distanceExcellent + diff * damageRate) * 10) / 10;
                break;
            case ActionResultType.HomerunLeft:
            case ActionResultType.HomerunRight:
                diff = state.derbyInfo.distanceExcellent - state.derbyInfo.distanceGood;
                distance = Mathf.Floor((state.derbyInfo.distanceGood + diff * damageRate) * 10) / 10;
                break;
            case ActionResultType.HitLeft:
            case ActionResultType.HitCenter:
            case ActionResultType.HitRight:
                // Hits start at half of distanceGood and add up to another half: distanceGood 100
                // and damageRate 0.4 give 50 + 20 = 70.0.
                diff = state.derbyInfo.distanceGood / 2;
                distance = Mathf.Floor((diff + diff * damageRate) * 10) / 10;
                break;
            default:
                distance = 0;
                break;
        }
        return distance;
    }

	/// <summary>
	///     バッティングアクションのアニメーションを再生します
	/// </summary>
    /// <param name="isChanceTime">チャンスタイムかどうか</param>
    /// <param name="actionResultType">アクションタイプ</param>
    /// <param name="isWhiff">空振りしたか</param>
	public void PlayBattingAnimation(bool isChanceTime, bool isWhiff, ActionResultType actionResultType, float distance)
	{
		StopAnimation();
        // distance is compared against the precision threshold, which uses the same derby units
        // that GetDistance returns.
        StartCoroutine(CoPlayBattingAnimation(isChanceTime, isWhiff, actionResultType, distance));
	}

	// バッティングアクションのアニメーションを再生のコルーチン
	private IEnumerator CoPlayBattingAnimation(bool isChanceTime, bool isWhiff, ActionResultType actionType, float distance)
	{
		// _isPlaying stays true until both the swing and the result effect finish. canShowCombo is
		// cleared here, but CoResultEffect sets it back to true before waiting for the ball.
		_isPlaying = true;
		canShowCombo = false;
		_battingAvatarAnimation.StopSpecialItemEffect();

		// A miss skips the swing effect entirely and goes straight to the miss result.
		if (actionType != ActionResultType.Miss)
		{
			switch (actionType)
			{
                case ActionResultType.HitLeft:
                case ActionResultType.HitCenter:
                case ActionResultType.HitRight:
                    yield return StartCoroutine(CoHitSwingEffect());
                    break;
				case ActionResultType.HomerunCenter:
                    // Only a centre home run can be upgraded. The result is rewritten in place so
                    // that CoResultEffect below uses the precision ball path and avatar motion
                    // instead of the normal centre home run.
                    if (ShowPrecisionHomerun(distance))
                    {
                        yield return StartCoroutine(CoPrecisionHomerunSwingEffect());
                        actionType = ActionResultType.PrecisionHomerunCenter;
                    }
                    else
                    {
                        yield return StartCoroutine(CoHomerunSwingEffect());
                    }
                    break;
                case ActionResultType.HomerunLeft:
				case ActionResultType.HomerunRight:
                    yield return StartCoroutine(CoHomerunSwingEffect());
                    break;
				case ActionResultType.PrecisionHomerunCenter:
                    yield return StartCoroutine(CoPrecisionHomerunSwingEffect());
                    break;
				default: 
                    yield return StartCoroutine(CoHitSwingEffect());
					break;
			}
		}

		if (actionType != ActionResultType.Miss)
		{
			yield return StartCoroutine(CoResultEffect(isChanceTime, actionType));
		}
		else
		{
			yield return StartCoroutine(CoMissResultEffect(isWhiff));
		}

		// Reached only when neither nested effect is interrupted; stopping this coroutine leaves
		// _isPlaying true.
		_isPlaying = false;
		canShowCombo = true;
	}

    /// <summary>
    /// 会心のホームランが打てるかを返す
    /// </summary>
    /// <returns><c>true</c>, if precision homerun was shown, <c>false</c> otherwise.</returns>
    /// <param name="distance">Distance.</param>
    private bool ShowPrecisionHomerun(float distance)
    {
        // Example: distanceExcellent 120 and distanceExcellentCenter 130 give diff 10 and a
        // threshold of 120 + 9.8 = 129.8, so a distance of 129.8 or more counts as a precision
        // home run.
        PracticeState state =PracticeDerbyServiceGenerated.New().GetState();

        // 芯の一番手前と芯の距離
        float diff = state.derbyInfo.distanceExcellentCenter - state.derbyInfo.distanceExcellent; 

        // 会心の一撃の最短距離（通常の芯の距離に「芯の一番手前と芯の距離」のPrecisionHomerunRate倍が加算された距離で会心の一撃が打てる）
        float precisionDistance = state.derbyInfo.distanceExcellent + (diff * PrecisionHomerunRate);

        return distance >= precisionDistance;
    }

	/* 叩いたときの演出 */
	private IEnumerator CoResultEffect(bool isChanceTime, ActionResultType actionResultType)
	{
		// actionType is a working copy. It keeps the result for sound and speed, then is rewritten
		// for hits so that the avatar and background play a home-run motion while the ball gets a
		// weak home-run path.
		var actionType = actionResultType;

        _shield.gameObject.SetActive(false);
        _shield.alpha = 0f;
        SetHittingPosition(actionType);

        // サウンド
        switch (actionType)
        {
            case ActionResultType.HitLeft:
            case ActionResultType.HitCenter:
            case ActionResultType.HitRight:
                SoundManager.Instance.PlaySE(SeId.GameBatterHit);
                break;
            case ActionResultType.HomerunLeft:
            case ActionResultType.HomerunCenter:
            case ActionResultType.HomerunRight:
            case ActionResultType.PrecisionHomerunLeft:
            case ActionResultType.PrecisionHomerunCenter:
            case ActionResultType.PrecisionHomerunRight:
                // All six home-run types share one sound and the home-run onomatopoeia. Types not
                // listed here play no sound but still get the air burst.
                SoundManager.Instance.PlaySE(SeId.GameBatterHomerun);
                _battingUiController.ShowOnomatopeHomerun();
                break;
        }
        _airBurstEffect.Play();

        // Only the ball animation receives this speed: normal home runs use 0.8, while hits,
        // precision home runs and unlisted types keep 1.
        float animationSpeed = 1;

        switch (actionType)
        {
            case ActionResultType.HitLeft:
            case ActionResultType.HitCenter:
            case ActionResultType.HitRight:
                animationSpeed = 1;
                break;
            case ActionResultType.HomerunLeft:
            case ActionResultType.HomerunCenter:
            case ActionResultType.HomerunRight:
                animationSpeed = 0.8f;
                break;
            case ActionResultType.PrecisionHomerunLeft:
            case ActionResultType.PrecisionHomerunCenter:
            case ActionResultType.PrecisionHomerunRight:
                animationSpeed = 1;
                break; 
        }
        
        ActionResultType ballActionType;
		// Example: HitLeft makes the avatar and background play HomerunLeft while the ball flies
		// the WeakHomerunLeft path; every other type uses the same value for both. The switch
		// reads the parameter, which still equals actionType at this point.
		switch (actionResultType)
		{
			case ActionResultType.HitCenter:
				actionType = ActionResultType.HomerunCenter;
				ballActionType = ActionResultType.WeakHomerunCenter;
                break;
            case ActionResultType.HitLeft:
                actionType = ActionResultType.HomerunLeft;
                ballActionType = ActionResultType.WeakHomerunLeft;
                break;
            case ActionResultType.HitRight:
                actionType = ActionResultType.HomerunRight;
                ballActionType = ActionResultType.WeakHomerunRight;
                break;
			default:
				ballActionType = actionType;
				break;
		}

        // 打球の演出
        _battingBallAnimation.Hit(ballActionType, isChanceTime, animationSpeed);
        _battingBallAnimation.ShowBall();

        // Assets/uGUI/Prefabs/Battle/Minigame などのライン
        _line.Play(0.3f);

        // アバターなどの演出
        _battingAvatarAnimation.Play(actionType);

        // 背景の演出
        _battingBgAnimation.Play(actionType);

		// Set before the wait below, so the combo can show while the ball is still in flight.
		canShowCombo = true;

		_battingAvatarAnimation.pitcher.Play(NpcAvatarAnimation.AnimationName.DefenceStand + _animNameSuffix, BaseAvatarAnimation.Direction.BackLeft);

		// Polls once per frame until the ball animation reports it has stopped; this is what makes
		// the caller's yield last as long as the ball flight.
		while (_battingBallAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// On a whiff the batter goes straight to the follow-through pose, and the catch sound plays
	/// only once the ball animation has stopped. The strike onomatopoeia shows in both cases,
	/// followed by a 0.3 second hold.
	/// </summary>
	private IEnumerator CoMissResultEffect(bool isWhiff)
	{
		// Assets/uGUI/Prefabs/Battle/Minigame などのライン
		_line.Play(0.3f);

		if (isWhiff)
		{
			_battingAvatarAnimation.batter.Play(
				PlayerAvatarAnimation.AnimationName.BattingSummaryAfter
			);
        }

        _shield.gameObject.SetActive(false);
        _shield.alpha = 0f;
        
        // 打球の演出終了まで待つ
	    while (_battingBallAnimation.isPlaying)
	    {
		    yield return new WaitForEndOfFrame();
	    }

		if (isWhiff)
		{
			SoundManager.Instance.PlaySE(SeId.GameDefenseCatchBig);
		}

        _battingUiController.ShowOnomatopeStrike();
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// 空振り・ヒットのスイング演出のコルーチン
    /// </summary>
    private IEnumerator CoHitSwingEffect()
    {
        // Contains no waits: the ball is stopped and hidden, and the hit pose is replaced by the
        // follow-through pose with no delay between them.
        _battingBallAnimation.Pause();
        _battingBallAnimation.Stop();
        _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryHitPose);
        _battingBallAnimation.HideBall();
        _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);

        yield break;
    }

    /// <summary>
    /// ホームラン時のスイング演出のコルーチン
    /// </summary>
    /// <returns>The homerun swing effect.</returns>
    private IEnumerator CoHomerunSwingEffect()
    {
        // Timeline: spark sound, ball stopped and hidden, yellow spark and a shaking batter for
        // 0.2 s, then the star flash for 0.3 s. After that every sound effect is stopped, the
        // spark and shake end, and the fire spark plays.
        SoundManager.Instance.PlaySE(SeId.EventBatSpark);

        _battingBallAnimation.Pause();
        _battingBallAnimation.Stop();
        _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryHitPose);
        _sparkWait.Play();
        _sparkWaitBall.gameObject.SetActive(true);
        _battingBallAnimation.HideBall();

        _batterContainerMotion.Setup();
        _batterContainerMotion.ShakeLoop(5, 0.01f);

        // The spark colour and size are reset here because the precision swing leaves the shared
        // spark red and at size 1.2.
        var nowColor = _sparkWait.startColor;
        nowColor = Color.yellow;
        _sparkWait.startColor = nowColor;
        _sparkWait.startSize = 0.3f;
        yield return new WaitForSeconds(0.2f);

        _starFlashEffect.Clear();
        _starFlashEffect.Play();
        yield return new WaitForSeconds(0.3f);

        SoundManager.Instance.StopAllSE();

        _sparkWait.Stop();
        _sparkWait.Clear();
        _batterContainerMotion.ShakeStop();
        _sparkWaitBall.gameObject.SetActive(false);
        _fireSpark.Play();
        
        _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
    }
        
    // 会心のホームランのスイング演出のコルーチン
    private IEnumerator CoPrecisionHomerunSwingEffect()
    {
        // Follows the same pattern as the home-run swing but lasts longer (waits of 0.2, 0.2, 0.1
        // and 0.5 s) and escalates. The spark goes yellow 0.3, then blue 0.6, then red 1.2 with
        // two air bursts, followed by the star flash with the gauge sound, a camera shake and the
        // fire spark. It uses _animSparkWaitBall instead of the inherited spark ball and does not
        // stop all sound effects.
        SoundManager.Instance.PlaySE(SeId.EventBatSpark);
        SoundManager.Instance.PlaySE(SeId.EventBatSpark);

        _battingBallAnimation.Pause();
        _battingBallAnimation.Stop();
        _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryHitPose);
        _sparkWait.Play();
        _animSparkWaitBall.SetActive(true);
        _battingBallAnimation.HideBall();

        _batterContainerMotion.Setup();
        _batterContainerMotion.ShakeLoop(5, 0.01f);

        var nowColor = _sparkWait.startColor;
        nowColor = Color.yellow;
        _sparkWait.startColor = nowColor;
        _sparkWait.startSize = 0.3f;
        yield return new WaitForSeconds(0.2f);
        
        SoundManager.Instance.PlaySE(SeId.EventBatSpark);
        SoundManager.Instance.PlaySE(SeId.EventBatSpark);
        _burstEffect.Play();
        nowColor = Color.blue;
        _sparkWait.startColor = nowColor;
        _sparkWait.startSize = 0.6f;
        yield return new WaitForSeconds(0.2f);

        _burstEffect.Play();
        nowColor = Color.red;
        _sparkWait.startColor = nowColor;
        _sparkWait.startSize = 1.2f;
        yield return new WaitForSeconds(0.1f);
        
        SoundManager.Instance.PlaySE(SeId.GaugeUp, 2);
        _starFlashEffect.Clear();
        _starFlashEffect.Play();
        yield return new WaitForSeconds(0.5f);

        _sparkWait.Stop();
        _sparkWait.Clear();
        _battingController.ShakeCamera(80f);
        _batterContainerMotion.ShakeStop();
        _animSparkWaitBall.gameObject.SetActive(false);
        _fireSpark.Play();
        
        _battingAvatarAnimation.batter.Play(PlayerAvatarAnimation.AnimationName.BattingSummaryAfter);
    }
}
