/*
 * Runs the single avatar back and forth along its container's track. Play starts the run clip at a
 * random point and launches a coroutine that tweens the container between x 0 and x 1000, with
 * random pauses between runs. FormatAnimation kills the container's tweens, and ClearAvatar puts
 * the avatar back under the root.
 */
using Holoville.HOTween;
using System.Collections;
using UnityEngine;

public class DuelPlayerRunAnimation : DuelSingleAnimation
{
    [SerializeField] float _runTime;

    readonly Vector3 _startPoint = new Vector3(0f, 0f, 0f);
    readonly Vector3 _endPoint = new Vector3(1000f, 0f, 0f);
    
    public override void Awake()
    {
        base.Awake();
    }

    public override void Play()
    {
        if (_avatar1 != null)
        {
            _avatar1.Play("Run");
            // Starts the run clip at a random offset between 0.1 and 0.9, so it does not always
            // begin at its first frame.
            _avatar1.GotoTime(Random.Range(0.1f, 0.9f));
            StartCoroutine("CoAvatarAnimation");
        }
    }

    public override void ClearAvatar(DuelAvatar avatar)
    {
        Stop();
        // Expects an avatar to be present, since it is used before being cleared; the container
        // returns to x 0 so the next avatar starts there.
        _avatar1.transform.parent = _root.transform;
        _avatarContainer1.transform.localPosition = Vector3.zero;
        _avatar1 = null;
    }

    protected override void FormatAnimation()
    {
        base.FormatAnimation();
        // Without this, a tween that is already running would keep moving the container after the
        // coroutine stops.
        HOTween.Kill(_avatarContainer1.transform);
    }

    protected override IEnumerator CoAvatarAnimation()
    {
        yield return 0;

        _avatarContainer1.transform.localPosition = _startPoint;

        // Never exits on its own; one round trip takes twice _runTime plus two random 2 to 5 s
        // waits, so with _runTime 3 it lasts 10 to 16 s.
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(2f, 5f));
            _avatar1.direction = BaseAvatarAnimation.Direction.FrontRight;
            HOTween.To(_avatarContainer1.transform, _runTime, new TweenParms().Prop("localPosition", _endPoint).Ease(EaseType.Linear));
            yield return new WaitForSeconds(_runTime);

            yield return new WaitForSeconds(Random.Range(2f, 5f));
            _avatar1.direction = BaseAvatarAnimation.Direction.FrontLeft;
            HOTween.To(_avatarContainer1.transform, _runTime, new TweenParms().Prop("localPosition", _startPoint).Ease(EaseType.Linear));
            yield return new WaitForSeconds(_runTime);
        }
    }
}
