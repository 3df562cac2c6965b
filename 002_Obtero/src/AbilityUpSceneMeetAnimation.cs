/*
 * Plays the batting scene. CoPlayAnimation poses the batter and zooms the batter from 1x to 3x.
 * CoStartAnimation cuts to the pitcher with a camera shake and jumps the pitch to 0.2 s. It sends
 * a flattened ball left with a trail and waits for the pitch to end. It then cuts back to a close
 * batter held on the ready pose's last frame, while the ball grows as it drops toward them. A
 * continuous shake and a fading-in loop sound run as the base coroutine takes over.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class AbilityUpSceneMeetAnimation : AbilityUpSceneBase
{
    [SerializeField] private GameObject _ball;
    [SerializeField] private Animation _avatarContainerAnimation;
    [SerializeField] private MotionObject _avatarMotionContainer;
    [SerializeField] private MotionObject _shakeContainer;
    [SerializeField] private CurveTrail _curvetrail;

    public override IEnumerator CoPlayAnimation()
    {
        MoveToHidePosition(anotherContainer);
        MoveToHidePosition(mobContainer);
        _ball.gameObject.SetActive(false);

        player.direction = BaseAvatarAnimation.Direction.FrontRight;
        player.Play(PlayerAvatarAnimation.AnimationName.BattingReadyOverAction);
        bg.Switch(AbilityUpBgController.BgType.Normal);
        line.Play(AbilityUpLineController.LineType.Radiation);
        playerContainer.transform.localScale = Vector3.one;
        playerContainer.transform.localPosition = new Vector3(8, -165f, -2);
        // The zoom is not awaited, so the base coroutine starts while the batter is still growing
        // to 3x.
        HOTween.To(playerContainer.transform, 0.6f,
            new TweenParms().
                Prop("localScale", Vector3.one * 3)
                .Prop("localPosition", new Vector3(-42.0f, -249.0f, -2))
                .Ease((EaseType.EaseInOutBack)));

        yield return StartCoroutine(base.CoPlayAnimation());
    }

    public override IEnumerator CoStartAnimation()
    {
        // Stops the radiation lines for the pitcher cut; they are played again for the batter
        // close-up below.
        line.Stop();

        MoveToHidePosition(playerContainer);
        MoveToHidePosition(mobContainer);

        another.direction = BaseAvatarAnimation.Direction.FrontLeft;
        another.Play(PlayerAvatarAnimation.AnimationName.PitchingOverAction);
        bg.Switch(AbilityUpBgController.BgType.Straight);

        anotherContainer.transform.localScale = Vector3.one * 1.2f;
        anotherContainer.transform.localPosition = new Vector3(231f, -106f, 0);

        _avatarContainerAnimation.Play("AbilityUpAvatarCameraShakeAnimation");
        // The jump to 0.2 s in the pitch comes only after two frame ends have passed since Play.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        another.GotoTime(0.2f);

        yield return new WaitForSeconds(0.7f);
        _curvetrail.gameObject.SetActive(true);
        _curvetrail.transform.localPosition = new Vector3(200, 0, 0);

        _ball.gameObject.SetActive(true);
        _ball.transform.localPosition = Vector3.zero;
        // A z scale of 0 flattens the ball into a streak for the throw.
        _ball.transform.localScale = new Vector3(1.5f, 0.2f, 0);
        HOTween.To(_ball.transform, 0.3f,
            new TweenParms()
                .Prop("localPosition", new Vector3(-800f, 0, 0))
                .Ease((EaseType.EaseOutCubic))
                .OnUpdate(delegate
                {
                    // The trail here follows the ball's world position, while the control scene
                    // copies localPosition.
                    _curvetrail.transform.position = _ball.transform.position;
                }));

        SoundManager.Instance.PlaySE(SeId.AbilityUpThrow);
        // Polls until the pitching motion finishes, waits 0.3 s more, and then stops the camera
        // shake.
        while (another.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.3f);
        _avatarContainerAnimation.Stop();

        MoveToHidePosition(anotherContainer);

        _ball.gameObject.SetActive(true);
        player.Play(PlayerAvatarAnimation.AnimationName.BattingReadyOverAction);
        playerContainer.transform.localPosition = new Vector3(-250, -260, -2);
        playerContainer.transform.localScale = Vector3.one * 2.5f;
        // GotoEndFrame holds the batter on the last frame of the ready pose instead of replaying
        // it.
        player.GotoEndFrame();

        _ball.GetComponent<Animation>().Play();
        // The ball starts small (0.3x) at (205, 160) and grows to 1x while dropping to y -10 in
        // 0.4 s, so it reads as coming toward the batter.
        _ball.transform.localPosition=new Vector3(205, 160, 0);
        _ball.transform.localScale = Vector3.one * 0.3f;
        HOTween.To(_ball.transform, 0.4f,
           new TweenParms()
               .Prop("localPosition", new Vector3(205, -10, 0))
               .Prop("localScale", Vector3.one)
               .Ease((EaseType.EaseOutCubic)));

        bg.Switch(AbilityUpBgController.BgType.Double);
        line.Play(AbilityUpLineController.LineType.Radiation);

        _avatarMotionContainer.Setup();
        // ShakeLoop keeps running, and nothing in this file stops it.
        _avatarMotionContainer.ShakeLoop(5f, 0.01f);
        SoundManager.Instance.StartFadeLoopSE(SeId.AbilityUpLoop, 0, 1.0f, 0.3f);

        yield return StartCoroutine(base.CoStartAnimation());
    }
}
