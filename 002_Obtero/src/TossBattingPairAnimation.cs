/*
 * Loops a toss-batting scene in which the second avatar tosses a ball and the first swings at it.
 * Setup parents both avatars into their containers, sets their poses and registers a scene-change
 * callback. Play starts a coroutine that steps through poses, the ball-line clips, the batting
 * effect and a net shake, then starts itself again. The loop runs until a scene change begins or
 * Format is called; both stop all coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TossBattingPairAnimation : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// Member names are turned into clip names with ToString, so they must match the clip names on
    /// _ballLineAnimation.
    /// </summary>
    public enum BallAnimationType
    {
        TossBallAnimation,
        BattingBallAnimation,
    }

    [SerializeField]
    GameObject _avatarContainer1;
    [SerializeField]
    GameObject _avatarContainer2;
    [SerializeField]
    BaseAvatarAnimation.Direction _avatar1Direction;
    [SerializeField]
    BaseAvatarAnimation.Direction _avatar2Direction;
    [SerializeField]
    Animation _ballLineAnimation;
    [SerializeField]
    BattingEffect _battingEffect;
    [SerializeField]
    Animation _objectNet;

    PlayerAvatarAnimation _avatar1;
    PlayerAvatarAnimation _avatar2;

    public override void Format()
    {
        // The callback is removed and the loop stopped before the avatars are released, so no
        // later step plays on a released avatar.
        Beltelio.Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(onStartChangeScene);
        StopAllCoroutines();

        if (_avatar1 != null)
        {
            _avatar1.Release();
        }
        if (_avatar2 != null)
        {
            _avatar2.Release();
        }

        base.Format();
    }

    private void onStartChangeScene()
    {
        // Stops the endless loop when a scene change begins, and unregisters so the callback does
        // not run again.
        Beltelio.Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(onStartChangeScene);
        StopAllCoroutines();
    }

    public void Setup(PlayerAvatarAnimation avatar1, PlayerAvatarAnimation avatar2)
    {
        // Setup must run before Play, because the coroutine uses both avatar fields.
        Beltelio.Singleton<SceneManager>.Instance.AddOnStartChangeScene(onStartChangeScene);

        _avatar1 = avatar1;
        _avatar2 = avatar2;

        // Avatar1
        _avatar1.transform.parent = _avatarContainer1.transform;
        // Places the avatar at the container's origin at unit scale.
        _avatar1.transform.localPosition = Vector3.zero;
        _avatar1.transform.localScale = Vector3.one;
        _avatar1.direction = _avatar1Direction;
        _avatar1.Play(PlayerAvatarAnimation.AnimationName.Stand);

        // Avatar2
        _avatar2.transform.parent = _avatarContainer2.transform;
        _avatar2.transform.localPosition = Vector3.zero;
        _avatar2.transform.localScale = Vector3.one;
        _avatar2.direction = _avatar2Direction;
        _avatar2.Play(PlayerAvatarAnimation.AnimationName.CrouchCatcher);

        // Both stay hidden until the coroutine shows them.
        _ballLineAnimation.gameObject.SetActive(false);
        _battingEffect.gameObject.SetActive(false);
    }

    // プレイ開始
    public void Play()
    {
        StartCoroutine(CoAvatarAnimation());
    }

    // アニメーションをコントロールするコルーチン
    private IEnumerator CoAvatarAnimation()
    {
        yield return null;

        _avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
        _avatar2.Play(PlayerAvatarAnimation.AnimationName.Stand);

        _ballLineAnimation.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.3f);

        _avatar2.Play(PlayerAvatarAnimation.AnimationName.Toss);

        yield return new WaitForSeconds(0.2f);

        _avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);

        yield return new WaitForSeconds(0.1f);

        _ballLineAnimation.gameObject.SetActive(true);
        _ballLineAnimation.Play(BallAnimationType.TossBallAnimation.ToString());

        // Checks once per frame and waits for the toss clip to finish, so the swing and effect
        // begin when the ball arrives.
        while (_ballLineAnimation.IsPlaying(BallAnimationType.TossBallAnimation.ToString()))
        {
            yield return new WaitForEndOfFrame();
        }

        _avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingRightArmAfter);

        _battingEffect.gameObject.SetActive(true);
        _battingEffect.Play(null, null);

        _ballLineAnimation.Play(BallAnimationType.BattingBallAnimation.ToString());

        while (_ballLineAnimation.IsPlaying(BallAnimationType.BattingBallAnimation.ToString()))
        {
            yield return new WaitForEndOfFrame();
        }

        _avatar2.Play(PlayerAvatarAnimation.AnimationName.Stand);
        _ballLineAnimation.gameObject.SetActive(false);

        _objectNet.Play("ObjectNetShakeAnimation");

        yield return new WaitForSeconds(1f);

        _avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
        _battingEffect.gameObject.SetActive(false);

        // Play starts a new coroutine, so each cycle has a fixed 1.6 s of waits plus both clips
        // and a random 1.5 to 2 s pause.
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2f));

        // 次のアニメーション
        Play();
    }

}
