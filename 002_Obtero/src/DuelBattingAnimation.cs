/*
 * Loops a batter-versus-pitcher duel scene for the two avatars held by the pair base class: the
 * first avatar is the batter and the second is the pitcher. Setup and FormatAnimation hide the
 * ball line and the batting effect, and the coroutine turns them on only during the pitch and the
 * hit. Each pass ends by calling Play, which restarts the coroutine, so the scene repeats until it
 * is stopped.
 */
using System.Collections;
using UnityEngine;

public class DuelBattingAnimation : DuelPairAnimation
{
    [SerializeField] Animation _ballLineAnimation = null;
    [SerializeField] BattingEffect _battingEffect = null;
    
    DuelAvatar _batterAvatar
    {
        get { return _avatar1; }
    }

    DuelAvatar _pitcherAvatar
    {
        get { return _avatar2; }
    }

    public override void Setup(DuelAvatar avatar1, DuelAvatar avatar2)
    {
        base.Setup(avatar1, avatar2);
        _ballLineAnimation.gameObject.SetActive(false);
        _battingEffect.gameObject.SetActive(false);
    }

    protected override IEnumerator CoAvatarAnimation()
    {
        yield return 0;
        // The checks run one frame after start; a missing avatar or effect ends the pass, and the
        // scene does not loop.
        if (_batterAvatar == null || _pitcherAvatar == null || _ballLineAnimation == null || _battingEffect == null)
            yield break;

        _batterAvatar.Play("BattingStay");
        yield return new WaitForSeconds(Random.Range(1.5f, 2.0f));
        _pitcherAvatar.Play("PitchingReady");
        _ballLineAnimation.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        _batterAvatar.Play("BattingSummaryReady");

        // Waits until the pitcher's ready pose has finished before the pitch starts.
        while (_pitcherAvatar.IsPlayingAnimation())
            yield return 0;

        _pitcherAvatar.Play("PitchingSummary");
        _ballLineAnimation.gameObject.SetActive(true);
        _ballLineAnimation.Play("DuelBattingBallAnimation");
        while (_ballLineAnimation.IsPlaying("DuelBattingBallAnimation"))
            yield return 0;

        _batterAvatar.Play("BattingSummaryAfter");
        _battingEffect.gameObject.SetActive(true);
        _battingEffect.Play(null, null);
        _ballLineAnimation.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        _pitcherAvatar.Play("StandGlove");
        yield return new WaitForSeconds(0.5f);
        _battingEffect.gameObject.SetActive(false);
        // Starts the next pass through the base Play, which restarts this coroutine only while
        // both avatars are attached.
        Play();
    }

    protected override void FormatAnimation()
    {
        base.FormatAnimation();
        if (_pitcherAvatar != null)
            _pitcherAvatar.Play("StandGlove");
        _battingEffect.gameObject.SetActive(false);
        _ballLineAnimation.gameObject.SetActive(false);
    }
}
