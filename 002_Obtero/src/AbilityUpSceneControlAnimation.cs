/*
 * Plays the catcher "control" scene in two phases that share one mob tween. CoPlayAnimation hides
 * the player containers and shows the catcher mob growing from 1.5x to 7x. CoStartAnimation then
 * kills that tween if it is still running. It shows the player throwing and sends a flattened ball
 * across with a trail. It ends on a close-up of the ball shrinking from 10x while a loop sound
 * fades in. Each coroutine finishes by yielding to the base class version.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class AbilityUpSceneControlAnimation : AbilityUpSceneBase
{
    [SerializeField] private GameObject _ball;
    [SerializeField] private Animation _ballShakeAnimation;
    [SerializeField] private GameObject _throwCircleEffect;
    [SerializeField] private CurveTrail _curveTrail;

    /// <summary>
    /// Holds the mob zoom from CoPlayAnimation so CoStartAnimation can kill it if the zoom is still
    /// running.
    /// </summary>
    private Tweener _tweener;

    public override IEnumerator CoPlayAnimation()
    {
        var waitSeconds = new WaitForSeconds(0.2f);

        MoveToHidePosition(playerContainer);
        MoveToHidePosition(anotherContainer);

        _throwCircleEffect.gameObject.SetActive(false);
        _curveTrail.gameObject.SetActive(false);
        line.gameObject.SetActive(false);
        _ball.gameObject.SetActive(false);

        // The mob starts small (1.5x at y -150) so the 0.5 s tween below reads as a zoom in to 7x
        // at (-200, -139).
        mobContainer.transform.localPosition = new Vector3(0, -150f, 0);
        mobContainer.transform.localScale = Vector3.one*1.5f;
        bg.Switch(AbilityUpBgController.BgType.Radiation);
        mob.Play(MobAvatarAnimation.AnimationName.CatcherWait);
        yield return waitSeconds;
        mob.Play(MobAvatarAnimation.AnimationName.CatcherControl);
        line.gameObject.SetActive(true);
        line.Play(AbilityUpLineController.LineType.Radiation);

        // EaseOutBack overshoots the 7x scale slightly before it settles.
        _tweener = HOTween.To(mobContainer.transform, 0.5f,
            new TweenParms()
                .Prop("localScale", Vector3.one*7)
                .Prop("localPosition", new Vector3(-200f, -139f, 0f))
                .Ease(EaseType.EaseOutBack));

        // Sleeps for the tween's nominal length, then polls each frame until isComplete is true,
        // so the base coroutine starts only after the zoom has ended.
        yield return new WaitForSeconds(0.5f);
        while (_tweener.isComplete == false)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return StartCoroutine(base.CoPlayAnimation());
    }

    public override IEnumerator CoStartAnimation()
    {
        var waitFrame = new WaitForEndOfFrame();

        // Killing the zoom stops it from changing mobContainer's scale and position after the hide
        // step below.
        if (_tweener != null)
        {
            _tweener.Kill();
        }

        MoveToHidePosition(anotherContainer);
        MoveToHidePosition(mobContainer);

        bg.Switch(AbilityUpBgController.BgType.Straight);
        line.gameObject.SetActive(false);
        player.direction = BaseAvatarAnimation.Direction.FrontRight;
        player.Play(PlayerAvatarAnimation.AnimationName.PitchingOverAction);

        playerContainer.transform.localPosition = new Vector3(-600, -130f, 0);
        playerContainer.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

        // The player slides from x -600 to -200 in 0.3 s. This tween is not awaited, because the
        // fixed 0.9 s wait covers it and the start of the pitch.
        var tweener = HOTween.To(playerContainer.transform, 0.3f,
            new TweenParms().
                Prop("localPosition", new Vector3(-200, -130f, 0))
                .Ease((EaseType.EaseOutCubic)));

        yield return new WaitForSeconds(0.9f);

        SoundManager.Instance.PlaySE(SeId.AbilityUpThrow);
        _throwCircleEffect.gameObject.SetActive(true);

        _curveTrail.transform.localPosition = new Vector3(-300, 0, 0);
        _curveTrail.gameObject.SetActive(true);
        _ball.gameObject.SetActive(true);

        // The ball is squashed to 0.5 by 0.1 so it reads as a streak. It flies from 0 to 800 in
        // 0.3 s, and OnUpdate copies its localPosition to the trail on every tween step.
        _ball.transform.localScale = new Vector3(0.5f, 0.1f, 1);
        _ball.transform.localPosition = Vector3.zero;
        tweener = HOTween.To(_ball.transform, 0.3f,
          new TweenParms()
          .Prop("localPosition", new Vector3(800, 0, 0))
          .Ease((EaseType.EaseOutCubic))
          .OnUpdate(delegate
          {
              _curveTrail.transform.localPosition = _ball.transform.localPosition;
          })); ;

        // The 0.4 s wait is slightly longer than the 0.3 s throw, so the player leaves after the
        // ball.
        yield return new WaitForSeconds(0.4f);

        // The player backs out to x -700 in 0.2 s, and the loop below waits for that to finish.
        tweener=HOTween.To(playerContainer.transform, 0.2f, 
            new TweenParms()
                .Prop("localPosition",new Vector3(-700, -130f, 0))
                .Ease((EaseType.EaseInCubic)));

        while (tweener.isComplete == false)
        {
            yield return waitFrame;
        }

        yield return new WaitForSeconds(0.1f);
        bg.Switch(AbilityUpBgController.BgType.Radiation);
        line.gameObject.SetActive(true);
        line.Play(AbilityUpLineController.LineType.Radiation);

        // Restarting the ball at the center at 10x and shrinking it to 0.5x over 0.3 s gives a
        // close-up of the ball while the shake animation plays.
        _ball.transform.localPosition = Vector3.zero;
        _ball.transform.localScale = Vector3.one * 10f;
        _ballShakeAnimation.Play();
        tweener = HOTween.To(_ball.transform, 0.3f,
            new TweenParms()
            .Prop("localScale", Vector3.one * 0.5f)
            .Ease(EaseType.EaseInOutCubic));

        // The result scenes call StopLoopSE at their start, which ends this loop.
        SoundManager.Instance.StartFadeLoopSE(SeId.AbilityUpLoop, 0, 1.0f, 0.3f);
        while (tweener.isComplete == false)
        {
            yield return waitFrame;
        }

        yield return StartCoroutine(base.CoStartAnimation());
    }
}
