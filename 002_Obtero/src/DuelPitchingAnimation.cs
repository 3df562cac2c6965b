/*
 * Loops a pitch-and-return scene with the first avatar as pitcher and the second as catcher. Each
 * pass throws the ball, flashes the catch effect and holds for a moment, then plays the return
 * throw. It then briefly shows the caught-ball object and waits a random pause before calling Play
 * for the next pass. Setup and FormatAnimation hide the ball line, the catch effect and the caught
 * ball, so none stays visible while the scene is idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DuelPitchingAnimation : DuelPairAnimation
{
    [SerializeField] Animation _ballLineAnimation = null;
    [SerializeField] GameObject _catchBall = null;
    [SerializeField] CatchSmokeEffect _catchEffect = null;

    DuelAvatar _pitcherAvatar
    {
        get { return _avatar1; }
    }

    DuelAvatar _catcherAvatar
    {
        get { return _avatar2; }
    }

    public override void Setup(DuelAvatar avatar1, DuelAvatar avatar2)
    {
        base.Setup(avatar1, avatar2);
        _ballLineAnimation.gameObject.SetActive(false);
        _catchEffect.gameObject.SetActive(false);
        _catchBall.SetActive(false);
    }

    string _currentBallAnimation;

    protected override IEnumerator CoAvatarAnimation()
    {
        yield return 0;
        if (_pitcherAvatar == null || _catcherAvatar == null || _ballLineAnimation == null || _catchEffect == null || _catchBall == null)
            yield break;

        _pitcherAvatar.Play("SetPosition");
        // Resets the catcher's facing to the configured direction on every pass.
        _catcherAvatar.direction = _avatar2Direction;
        _catcherAvatar.Play("CrouchCatcher");
        _ballLineAnimation.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        _pitcherAvatar.Play("PitchingReady");
        yield return new WaitForSeconds(0.2f);
        _pitcherAvatar.Play("GroundPitchingAfter");
        _ballLineAnimation.gameObject.SetActive(true);
        _ballLineAnimation.Play("DuelPitchingBallAnimation");

        // Waits frame by frame for the ball clip to end, so the catch lines up with the clip's
        // length.
        while (_ballLineAnimation.IsPlaying("DuelPitchingBallAnimation"))
            yield return 0;

        _ballLineAnimation.gameObject.SetActive(false);
        _catchEffect.gameObject.SetActive(true);
        _catchEffect.Play();
        _catcherAvatar.Play("CatchCatcher");
        yield return new WaitForSeconds(0.1f);
        _catchEffect.gameObject.SetActive(false);
        // The catcher holds the ball for 1.5 s after the 0.1 s catch flash before throwing it
        // back.
        yield return new WaitForSeconds(1.5f);
        _catcherAvatar.Play("PitchingSummaryCatcher");
        yield return new WaitForSeconds(0.1f);
        _ballLineAnimation.gameObject.SetActive(true);
        _ballLineAnimation.Play("DuelPitchingBallBackAnimation");
        _pitcherAvatar.Play("GroundCatchingWait");

        while (_ballLineAnimation.IsPlaying("DuelPitchingBallBackAnimation"))
            yield return 0;

        _ballLineAnimation.gameObject.SetActive(false);
        _catchBall.SetActive(true);
        _catcherAvatar.Play("CrouchCatcher");
        yield return new WaitForSeconds(0.6f);
        _catchBall.SetActive(false);
        _pitcherAvatar.Play("SetPosition");
        // A random pause of 1.5 to 3.5 s before the pass restarts.
        yield return new WaitForSeconds(Random.Range(1.5f, 3.5f));
        Play();
    }

    protected override void FormatAnimation()
    {
        base.FormatAnimation();
        _ballLineAnimation.gameObject.SetActive(false);
        _catchEffect.gameObject.SetActive(false);
        _catchBall.SetActive(false);

        // A catcher whose last animation is Stand keeps standing; any other state puts it back
        // into the crouch.
        if(_catcherAvatar != null && _catcherAvatar.lastAnimationName != "Stand")
            _catcherAvatar.Play("CrouchCatcher");
    }
}
