/*
 * Plays the fielding scene, in which the player chases and catches a ball, across three phases
 * that share one tween field. CoPlayAnimation sets up a tilted, stretched background, a ball at 5x
 * and the player running with dirt particles and a footstep loop. CoStartAnimation makes a short
 * hop, then switches dirt emitters and shakes the scene. A longer dash follows before it cuts to
 * the catch pose. It waits for that pose to end, then shows the sliding smoke. CoChangeAnimation
 * zooms the player out and returns to the straight background.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class AbilityUpSceneFieldingAnimation : AbilityUpSceneBase
{
    [SerializeField] private Animation _avatarContainerAnimation;
    [SerializeField] private GameObject _ball;
    [SerializeField] private ParticleSystem _runDirtTime;
    [SerializeField] private ParticleSystem _runDirtDistance;
    [SerializeField] private GameObject _slidingSmoke;
    [SerializeField] private MotionObject _shakeMotionContainer;

    private Tweener _tweener;

    public override IEnumerator CoPlayAnimation()
    {
        var waitSeconds = new WaitForSeconds(0.2f);

        bg.Switch(AbilityUpBgController.BgType.Straight);
        // A -60 degree turn and a threefold y stretch make the straight background run diagonally.
        // Nothing in this file restores them.
        bg.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -60));
        bg.transform.localScale=new Vector3(1,3,1);
        MoveToHidePosition(anotherContainer);
        MoveToHidePosition(mobContainer);
        _slidingSmoke.gameObject.SetActive(false);
        _ball.gameObject.SetActive(true);
        _ball.transform.localPosition = new Vector3(216, 111, 0);
        _ball.transform.localScale = Vector3.one * 5;

        player.direction = BaseAvatarAnimation.Direction.FrontRight;
        player.Play(PlayerAvatarAnimation.AnimationName.RunOverLook);
        player.face= BaseAvatarAnimation.Face.Angry;
        SoundManager.Instance.PlayLoopSE(SeId.Footprint, 0, 1.2f);

        playerContainer.transform.localPosition = new Vector3(-192f, -9f, 0);
        playerContainer.transform.localScale = Vector3.one*0.8f;

        _runDirtTime.gameObject.SetActive(true);
        // Clear before Play discards particles left over from an earlier run.
        _runDirtTime.Clear();
        _runDirtTime.Play();
        _runDirtDistance.gameObject.SetActive(false);
        yield return StartCoroutine(base.CoPlayAnimation());
    }

    public override IEnumerator CoStartAnimation()
    {
        var waitFrame = new WaitForEndOfFrame();

        _ball.GetComponent<Animation>().Play();

        SoundManager.Instance.PlaySE(SeId.AbilityUpThrow);
        yield return new WaitForSeconds(0.2f);

        // A 0.2 s hop to (-210, 15), polled each frame until it completes.
        _tweener = HOTween.To(playerContainer.transform, 0.2f,
            new TweenParms().
                 Prop("localPosition", new Vector3(-210, 15f, 0))
                .Ease((EaseType.EaseInOutSine)));

        while (_tweener.isComplete == false)
        {
            yield return waitFrame;
        }

        // The footprint loop is stopped and started again, with 1.35 in place of the earlier 1.2.
        SoundManager.Instance.StopLoopSE();
        SoundManager.Instance.PlayLoopSE(SeId.Footprint, 0, 1.35f);
        yield return new WaitForSeconds(0.2f);

        _ball.gameObject.SetActive(false);
        // Setup is called before every Shake here, as in the fielding result scene.
        _shakeMotionContainer.Setup();
        _shakeMotionContainer.Shake(value:20f,callback:null,duration:0.1f);
        // Stop lets the existing particles finish while the other emitter takes over.
        _runDirtTime.Stop();
        _runDirtDistance.gameObject.SetActive(true);
        _runDirtDistance.Clear();
        _runDirtDistance.Play();

        // The dash carries the container to (97, -398) in 0.4 s, largely off toward the lower
        // right.
        _tweener = HOTween.To(playerContainer.transform, 0.4f,
            new TweenParms().
                 Prop("localPosition", new Vector3(97f, -398f, 0))
            .Ease((EaseType.EaseOutCubic)));

        while (_tweener.isComplete==false)
        {

            yield return waitFrame;
        }

        // The footprint loop gives way to a sliding loop, which the fielding result scene stops at
        // its start.
        SoundManager.Instance.StopLoopSE();
        SoundManager.Instance.StartFadeLoopSE(SeId.Sliding, 0, 1.0f, 0.3f);
        _runDirtTime.gameObject.SetActive(false);
        _runDirtDistance.gameObject.SetActive(false);
        bg.Switch(AbilityUpBgController.BgType.Radiation);
        line.Play(AbilityUpLineController.LineType.Radiation);
        _avatarContainerAnimation.GetComponent<Animation>().Play();
        player.Play(PlayerAvatarAnimation.AnimationName.CatchOverAction);
        player.face=BaseAvatarAnimation.Face.Angry;
        player.direction = BaseAvatarAnimation.Direction.FrontRight;
        // The container snaps back to (-215, 16) at 1x for the catch pose, undoing where the dash
        // ended.
        playerContainer.transform.localPosition = new Vector3(-215f, 16f, 0);
        playerContainer.transform.localScale = Vector3.one;

        // Polls until CatchOverAction finishes, so the smoke and the base coroutine follow the end
        // of the catch.
        while (player.isPlaying)
        {
            yield return waitFrame;
        }

        _slidingSmoke.gameObject.SetActive(true);
        yield return StartCoroutine(base.CoStartAnimation());
    }

    public override IEnumerator CoChangeAnimation()
    {
        // This tween has no Ease and is not awaited, so the base coroutine starts while the zoom
        // to 2.7x is still running.
        _tweener = HOTween.To(playerContainer.transform, 0.3f,
            new TweenParms().
                Prop("localPosition", new Vector3(-560f, -420f, 0)).
                Prop("localScale", Vector3.one * 2.7f)
            );

        bg.Switch(AbilityUpBgController.BgType.Straight);

        yield return StartCoroutine(base.CoChangeAnimation());
    }
}
