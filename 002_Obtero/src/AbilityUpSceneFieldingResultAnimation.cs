/*
 * Shows the result of the fielding scene. It stops the sliding loop, resets the background and
 * hides the dirt and sweat effects. It then plays one of three named container clips with its dirt
 * effect. For any result other than Bad, the player catches the ball through
 * AbilityUpFieldingBall.Catch and the scene shakes. A Bad result shows sweat and a sad face
 * instead. It waits for the container clip to end before handing the callbacks to the base class.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class AbilityUpSceneFieldingResultAnimation : AbilityUpSceneBase
{
    [SerializeField] private AbilityUpFieldingBall _ball;
    [SerializeField] private Animation _animationContainer;
    [SerializeField] private MotionObject _sceneShaker;
    [SerializeField] private ParticleSystem _dirtGoodEffect;
    [SerializeField] private ParticleSystem _dirtBadEffect;
    [SerializeField] private ParticleSystem _sweat;

    private SparkEffect _spark;
    private Vector3 _defaultScale;
    private Vector3 _defaultPosition;
    private Tweener _tweener;

    public override IEnumerator CoResultAnimation(ResultType type, OnShowResultDelegate onShowResultCallback, OnShowScoreDelegate onShowScoreCallback)
    {
        // Stops the sliding loop started at the end of the fielding scene's CoStartAnimation.
        SoundManager.Instance.StopLoopSE();

        line.Stop();
        bg.Switch(AbilityUpBgController.BgType.Straight);
        _dirtGoodEffect.gameObject.SetActive(false);
        _dirtBadEffect.gameObject.SetActive(false);
        _sweat.gameObject.SetActive(false);

        MoveToHidePosition(anotherContainer);
        MoveToHidePosition(mobContainer);

        _ball.gameObject.SetActive(true);
        playerContainer.transform.localScale = Vector3.one*1.5f;

        var animationContainerAnimation = _animationContainer.GetComponent<Animation>();
        // The clip names are strings and must match clips on that Animation. Excellent and Bad
        // wait 0.2 s, and every other result waits 0.3 s.
        switch (type)
        {
            case ResultType.Bad:
                animationContainerAnimation.Play("FieldingResultBadAnimation");
                _dirtBadEffect.gameObject.SetActive(true);
                _dirtBadEffect.Clear();
                _dirtBadEffect.Play();
                yield return new WaitForSeconds(0.2f);
                break;
            case ResultType.Excellent:
                _dirtGoodEffect.gameObject.SetActive(true);
                _dirtGoodEffect.Clear();
                _dirtGoodEffect.Play();
                animationContainerAnimation.Play("FieldingResultExcellentAnimation");
                line.Play(AbilityUpLineController.LineType.Radiation);
                yield return new WaitForSeconds(0.2f);
                break;
            default:
                _dirtGoodEffect.gameObject.SetActive(true);
                _dirtGoodEffect.Clear();
                _dirtGoodEffect.Play();
                animationContainerAnimation.Play("FieldingResultGoodAnimation");
                line.Play(AbilityUpLineController.LineType.Radiation);
                yield return new WaitForSeconds(0.3f);
                break;
        }


        // The pose is set only after the branch's delay, so the clip starts first.
        player.Play(PlayerAvatarAnimation.AnimationName.DivingCatchPose);
        player.direction = BaseAvatarAnimation.Direction.FrontRight;
        player.face= BaseAvatarAnimation.Face.Angry;

        if (type != ResultType.Bad)
        {
            yield return new WaitForSeconds(0.1f);
            // Catch attaches the ball to the player's bone and releases it on its own 0.3 s later.
            _ball.Catch(player);
            SoundManager.Instance.PlaySE(SeId.GameDefenseCatchBig);
            _sceneShaker.Setup();
            // Shake strength 20 for 0.1 s, the same values used in the fielding scene's dash.
            _sceneShaker.Shake(20f, null, 0.1f);

        }
        else
        {
            _sweat.gameObject.SetActive(true);
            _sweat.Clear();
            _sweat.Play();
            player.face = BaseAvatarAnimation.Face.Sad;
        }

        yield return new WaitForSeconds(0.2f);

        // Both emitters are stopped whichever one played. Stopping an inactive system has nothing
        // to halt.
        _dirtBadEffect.Stop();
        _dirtGoodEffect.Stop();

        // Polls each frame until the chosen container clip ends, then adds 0.2 s before the base
        // coroutine.
        while (animationContainerAnimation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(base.CoResultAnimation(type, onShowResultCallback, onShowScoreCallback));
    }
}
