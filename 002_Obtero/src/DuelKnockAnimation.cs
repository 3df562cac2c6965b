/*
 * Loops a fielding drill between a batter (the first avatar) and a catcher (the second avatar).
 * The catcher's container slides sideways so the catcher can dive for each knocked ball. Each pass
 * flips a coin to hit the ball left or right. Both branches share the same timing and differ only
 * in tween targets, in which smoke sprite plays and in where the catch effect is placed. Setup,
 * FormatAnimation and each pass show or hide the ball, smoke, dirt and catch objects, and a pass
 * ends by calling Play, which restarts the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class DuelKnockAnimation : DuelPairAnimation
{
    [SerializeField] Animation _ballLineAnimation = null;
    [SerializeField] Animation _ballKeepUpAnimation = null;
    [SerializeField] CatchSmokeEffect _catchEffect = null;
    [SerializeField] GameObject _dirtEffect = null;
    /// <summary>
    /// Needs at least two entries, because the left branch uses index 0 and the right branch uses
    /// index 1.
    /// </summary>
    [SerializeField] SpriteAnimationObject[] _smokeAnimations = null;

    DuelAvatar _batterAvatar
    {
        get { return _avatar1; }
    }

    DuelAvatar _catcherAvatar
    {
        get { return _avatar2; }
    }


    public override void Init()
    {
        base.Init();
        // Hides every smoke sprite at the start, so none shows until a branch turns one on.
        foreach(var smoke in _smokeAnimations)
            smoke.gameObject.SetActive(false);
    }

    protected override void FormatAnimation()
    {
        base.FormatAnimation();
        foreach (var smoke in _smokeAnimations)
            smoke.gameObject.SetActive(false);
        _ballLineAnimation.gameObject.SetActive(false);
        _ballKeepUpAnimation.gameObject.SetActive(false);
        _catchEffect.gameObject.SetActive(false);
        _dirtEffect.gameObject.SetActive(false);
    }

    public override void Setup(DuelAvatar avatar1, DuelAvatar avatar2)
    {
        base.Setup(avatar1, avatar2);
        // Leaves the ball line visible while the other effects start hidden; the coroutine hides
        // the line again once a ball's clip ends.
        _ballLineAnimation.gameObject.SetActive(true);
        _ballKeepUpAnimation.gameObject.SetActive(false);
        _catchEffect.gameObject.SetActive(false);
        _dirtEffect.gameObject.SetActive(false);
    }

    protected override IEnumerator CoAvatarAnimation()
    {
        // This check runs before any yield, so a missing reference ends the coroutine at once and
        // the scene does not loop.
        if (_avatarContainer2 == null || _batterAvatar == null || _catcherAvatar == null ||
            _ballKeepUpAnimation == null || _ballLineAnimation == null || _catchEffect == null || _dirtEffect == null)
            yield break;

        // Random.Range with ints excludes the upper bound, so this gives 0 or 1 with equal odds: 0
        // plays the leftward knock and 1 the rightward one.
        if (Random.Range(0, 2) == 0)
        {
            yield return null;
            _ballKeepUpAnimation.gameObject.SetActive(true);
            _ballKeepUpAnimation.Play("KnockBallKeep");

            // Snaps the catcher's container back to x 90 at the start of every pass, so each pass
            // begins from the same spot even if the last one stopped mid-tween.
            _avatarContainer2.gameObject.transform.localPosition = new Vector3(90f, -280f, 25f);
            _batterAvatar.Play("SwingWaitRightArm");
            _catcherAvatar.Play("DefenceStand");

            yield return new WaitForSeconds(0.5f);

            // The ball is hit 0.7 s into the pass: 0.5 s holding the ball, then 0.1 s and another
            // 0.1 s after the toss.
            _ballKeepUpAnimation.Play("KnockBallUp");

            yield return new WaitForSeconds(0.1f);
            _batterAvatar.Play("SwingWaitRightArm");
            yield return new WaitForSeconds(0.1f);
            _catcherAvatar.Play("DashLeftGlove");
            _catcherAvatar.direction = BaseAvatarAnimation.Direction.BackLeft;
            _batterAvatar.Play("GroundKnockerBallRight");
            // Slides the catcher 100 units left, from x 90 to x -10, over 0.3 s while the ball
            // flies.
            HOTween.To(_avatarContainer2.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-10f, -280f, 25f)).Ease(EaseType.Linear));

            _ballKeepUpAnimation.gameObject.SetActive(false);
            _ballLineAnimation.gameObject.SetActive(true);
            _ballLineAnimation.Play("KnockBallLeftAnimation");

            // The left smoke starts 0.15 s after the hit and the dive follows 0.2 s later; a null
            // entry ends the pass, and the scene does not loop.
            yield return new WaitForSeconds(0.15f);
            if (_smokeAnimations[0] == null)
                yield break;
            _smokeAnimations[0].gameObject.SetActive(true);
            _smokeAnimations[0].Play();

            yield return new WaitForSeconds(0.2f);
            _catcherAvatar.Play("DivingCatchPose");
            _dirtEffect.gameObject.SetActive(true);
            _catchEffect.gameObject.SetActive(true);
            _catchEffect.Play();
            // Places the catch effect at the left dive spot, x -30.
            _catchEffect.gameObject.transform.localPosition = new Vector3(-30f, -240f, -10f);

            // Polls once per frame until the ball clip ends, so the recovery steps wait for the
            // ball however long the clip runs.
            while (_ballLineAnimation.IsPlaying("KnockBallLeftAnimation"))
                yield return new WaitForEndOfFrame();

            _ballLineAnimation.gameObject.SetActive(false);

            _batterAvatar.Play("SwingWaitRightArm");
            // A short ease-out nudge from x -10 to x -20 after the catch.
            HOTween.To(_avatarContainer2.gameObject.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-20f, -280f, 25f)).Ease(EaseType.EaseOutQuad));

            yield return new WaitForSeconds(0.1f);
            _catchEffect.gameObject.SetActive(false);
            yield return new WaitForSeconds(1.0f);
            _dirtEffect.gameObject.SetActive(false);
            _catcherAvatar.Play("DashLeftGlove");
            // The catcher faces BackRight while running back to x 90, then turns BackLeft on
            // arrival, so it faces the same way each pass starts.
            _catcherAvatar.direction = BaseAvatarAnimation.Direction.BackRight;

            HOTween.To(_avatarContainer2.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(90f, -280f, 25f)).Ease(EaseType.Linear));
            yield return new WaitForSeconds(0.3f);
            _catcherAvatar.Play("DefenceStand");
            _catcherAvatar.direction = BaseAvatarAnimation.Direction.BackLeft;
            // A random rest of 0.6 to 0.8 s before the next pass.
            yield return new WaitForSeconds(Random.Range(0.6f, 0.8f));
            Play();
        }
        else
        {
            yield return null;
            _ballKeepUpAnimation.gameObject.SetActive(true);
            _ballKeepUpAnimation.Play("KnockBallKeep");

            _avatarContainer2.gameObject.transform.localPosition = new Vector3(90f, -280f, 25f);
            _batterAvatar.Play("SwingWaitRightArm");
            _catcherAvatar.Play("DefenceStand");

            yield return new WaitForSeconds(0.5f);

            _ballKeepUpAnimation.Play("KnockBallUp");

            yield return new WaitForSeconds(0.1f);
            _batterAvatar.Play("SwingWaitRightArm");
            yield return new WaitForSeconds(0.1f);
            _catcherAvatar.Play("DashLeftGlove");
            _catcherAvatar.direction = BaseAvatarAnimation.Direction.BackRight;
            _batterAvatar.Play("SwingRightArmAfter");
            // Mirrors the left branch: the catcher slides 100 units right, from x 90 to x 190.
            HOTween.To(_avatarContainer2.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(190f, -280f, 25f)).Ease(EaseType.Linear));

            _ballKeepUpAnimation.gameObject.SetActive(false);
            _ballLineAnimation.gameObject.SetActive(true);
            _ballLineAnimation.Play("KnockBallRightAnimation");

            // Smoke starts sooner here, 0.05 s after the hit, and the dive follows 0.2 s later,
            // 0.25 s after the hit in total.
            yield return new WaitForSeconds(0.05f);
            if (_smokeAnimations[1] == null)
                yield break;
            _smokeAnimations[1].gameObject.SetActive(true);
            _smokeAnimations[1].Play();

            yield return new WaitForSeconds(0.2f);
            _catcherAvatar.Play("DivingCatchPose");
            _dirtEffect.gameObject.SetActive(true);
            _catchEffect.gameObject.SetActive(true);
            _catchEffect.Play();
            // Places the catch effect at the right dive spot, x 200.
            _catchEffect.gameObject.transform.localPosition = new Vector3(200f, -240f, -10f);

            while (_ballLineAnimation.IsPlaying("KnockBallRightAnimation"))
                yield return new WaitForEndOfFrame();

            _ballLineAnimation.gameObject.SetActive(false);

            _batterAvatar.Play("SwingWaitRightArm");
            // A short ease-out nudge from x 190 to x 200 after the catch.
            HOTween.To(_avatarContainer2.gameObject.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(200f, -280f, 25f)).Ease(EaseType.EaseOutQuad));

            yield return new WaitForSeconds(0.1f);
            _catchEffect.gameObject.SetActive(false);
            yield return new WaitForSeconds(1.0f);
            _dirtEffect.gameObject.SetActive(false);
            _catcherAvatar.Play("DashLeftGlove");
            // Turns BackLeft for the run back to x 90 and stays BackLeft after arriving.
            _catcherAvatar.direction = BaseAvatarAnimation.Direction.BackLeft;

            HOTween.To(_avatarContainer2.gameObject.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(90f, -280f, 25f)).Ease(EaseType.Linear));
            yield return new WaitForSeconds(0.3f);
            _catcherAvatar.Play("DefenceStand");
            _catcherAvatar.direction = BaseAvatarAnimation.Direction.BackLeft;
            yield return new WaitForSeconds(Random.Range(0.6f, 0.8f));
            Play();
        }
    }
}
