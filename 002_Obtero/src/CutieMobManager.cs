/*
 * Runs looping idle animations for two background avatars in one of two setups, talking or
 * sweeping, recorded in _idleType. Talk places both avatars, hides the props and alternates one
 * talk animation each with random pauses. Sweep shows the buckets and cloth and runs two
 * independent coroutines: one walks the first avatar across the screen and back, the other moves
 * the second between three spots. The coroutines are started by name so Stop can end them by name,
 * and Stop also kills the latest tweens and resets the type so Talk or Sweep can start again.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class CutieMobManager : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private Animation _avatar1;
    [SerializeField]
    private Animation _avatar2;
    [SerializeField]
    private Transform _cloth;
    [SerializeField]
    private Transform _bucketL;
    [SerializeField]
    private Transform _bucketR;

    private Tweener _avatar1Tweener;
    private Tweener _avatar2Tweener;

    /// <summary>
    /// Set by the coroutines, not by Talk or Sweep, and reset only by Stop. StartCoroutine runs a
    /// coroutine up to its first yield at once, so the type is already set when Talk or Sweep
    /// returns, and a second call for the same mode does nothing.
    /// </summary>
    private CutieAnimationController.IdleType _idleType;

    /// <summary>
    /// All positions and scales are local; a negative x in a scale mirrors the avatar horizontally,
    /// which is how this code turns an avatar around.
    /// </summary>
    private static readonly Vector3 _talkAvatar1Position = new Vector3(-216, -6, 0);
    private static readonly Vector3 _talkAvatar2Position = new Vector3(280, -26, 0);
    private static readonly Vector3 _talkAvatar1Scale = new Vector3(0.7f, 0.7f, 1);
    private static readonly Vector3 _talkAvatar2Scale = new Vector3(0.75f, 0.75f, 1);
    private static readonly Vector3 _sweepAvatar1LeftPosition = new Vector3(-480, -84, 0);
    private static readonly Vector3 _sweepAvatar1RightPosition = new Vector3(480, -84, 0);
    private static readonly Vector3 _sweepAvatar1Scale = new Vector3(0.9f, 0.9f, 1);
    private static readonly Vector3 _sweepAvatar2RightPosition = new Vector3(188, -21, 0);
    private static readonly Vector3 _sweepAvatar2CenterPosition = new Vector3(-100, 10, 0);
    private static readonly Vector3 _sweepAvatar2LeftPosition = new Vector3(-239, 0, 0);
    private static readonly Vector3 _sweepAvatar2RightScale = new Vector3(0.8f, 0.8f, 1);
    private static readonly Vector3 _sweepAvatar2CenterScale = new Vector3(0.7f, 0.7f, 1);
    private static readonly Vector3 _sweepAvatar2LeftScale = new Vector3(0.7f, 0.7f, 1);

    public void Talk()
    {
        if (this._idleType != CutieAnimationController.IdleType.Talk)
        {
            // Started by name so that Stop can end it with StopCoroutine(string).
            this.StartCoroutine("CoTalk");
        }
    }

    private IEnumerator CoTalk()
    {
        this._idleType = CutieAnimationController.IdleType.Talk;

        this._avatar1.transform.localPosition = _talkAvatar1Position;
        this._avatar2.transform.localPosition = _talkAvatar2Position;

        this._avatar1.transform.localScale = _talkAvatar1Scale;
        this._avatar2.transform.localScale = new Vector3(-_talkAvatar2Scale.x, _talkAvatar2Scale.y, _talkAvatar2Scale.z);

        this._cloth.gameObject.SetActive(false);
        this._bucketL.gameObject.SetActive(false);
        this._bucketR.gameObject.SetActive(false);

        this._avatar1.Play("StayLoop");
        this._avatar2.Play("StayLoop");

        while (true)
        {
            this._avatar1.Play("Talk_02");
            while (this._avatar1.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            this._avatar1.Play("StayLoop");
            // Random.Range with int arguments excludes the upper bound, so each pause is a whole 0
            // to 4 seconds; a 0 lets the other avatar talk straight away.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0, 5));

            this._avatar2.Play("Talk_02");
            while (this._avatar2.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            this._avatar2.Play("StayLoop");
            yield return new WaitForSeconds(UnityEngine.Random.Range(0, 5));
        }
    }

    public void Sweep()
    {
        if (this._idleType != CutieAnimationController.IdleType.Sweep)
        {
            this.StartCoroutine("CoSweepAvatar1");
            this.StartCoroutine("CoSweepAvatar2");
        }
    }

    private IEnumerator CoSweepAvatar1()
    {
        this._idleType = CutieAnimationController.IdleType.Sweep;

        this._bucketL.gameObject.SetActive(true);
        this._bucketR.gameObject.SetActive(true);

        // One loop: wait 5 to 9 seconds on the left, walk right over 7 s, wait again, then face
        // the other way on the right and walk back over 7 s.
        while (true)
        {
            this._avatar1.transform.localPosition = _sweepAvatar1LeftPosition;
            this._avatar1.transform.localScale = new Vector3(-_sweepAvatar1Scale.x, _sweepAvatar1Scale.y, _sweepAvatar1Scale.z);
            yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));

            this._avatar1Tweener = HOTween.To(this._avatar1.transform, 7,
                new TweenParms().Prop("localPosition", _sweepAvatar1RightPosition).Ease(EaseType.Linear));
            this._avatar1.Play("SweepBacket");

            while (!this._avatar1Tweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));

            // The position is set again at the spot the tween already ended on; the unmirrored
            // scale is what turns the avatar around.
            this._avatar1.transform.localPosition = _sweepAvatar1RightPosition;
            this._avatar1.transform.localScale = _sweepAvatar1Scale;

            this._avatar1Tweener = HOTween.To(this._avatar1.transform, 7,
                new TweenParms().Prop("localPosition", _sweepAvatar1LeftPosition).Ease(EaseType.Linear));
            this._avatar1.Play("SweepBacket");

            while (!this._avatar1Tweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Three legs per loop: right to center over 2 s, center to left over 2 s, then a mirrored run
    /// back to the right over 4 s; the first two legs are followed by a float pause of 1 to 5
    /// seconds.
    /// </summary>
    private IEnumerator CoSweepAvatar2()
    {
        this._cloth.gameObject.SetActive(true);
        while (true)
        {
            this._avatar2.transform.localPosition = _sweepAvatar2RightPosition;
            this._avatar2.transform.localScale = new Vector3(-_sweepAvatar2RightScale.x, _sweepAvatar2RightScale.y, _sweepAvatar2RightScale.z);
            this._avatar2.Play("SweepCloth");
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f));

            this._avatar2Tweener = this.MoveAvatar(_sweepAvatar2RightScale, _sweepAvatar2CenterScale, _sweepAvatar2CenterPosition, _sweepAvatar2CenterScale, 2);
            while (!this._avatar2Tweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f));

            this._avatar2Tweener = this.MoveAvatar(_sweepAvatar2CenterScale, _sweepAvatar2LeftScale, _sweepAvatar2LeftPosition, _sweepAvatar2LeftScale, 2);
            while (!this._avatar2Tweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 5f));

            this._avatar2Tweener = this.MoveAvatar(new Vector3(-_sweepAvatar2LeftScale.x, _sweepAvatar2LeftScale.y, _sweepAvatar2LeftScale.z),
                                                    new Vector3(-_sweepAvatar2RightScale.x, _sweepAvatar2RightScale.y, _sweepAvatar2RightScale.z),
                                                    _sweepAvatar2RightPosition,
                                                    new Vector3(-_sweepAvatar2RightScale.x, _sweepAvatar2RightScale.y, _sweepAvatar2RightScale.z),
                                                    4);
            while (!this._avatar2Tweener.isComplete)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Sets the start scale and the run animation, then tweens position and scale together. On
    /// completion it switches back to the cloth animation and snaps to stopScale, e.g. the first
    /// leg runs from scale 0.8 to 0.7 and then stays at 0.7.
    /// </summary>
    private Tweener MoveAvatar(Vector3 moveStartScale, Vector3 moveEndScale, Vector3 movePosition, Vector3 stopScale, float duration)
    {
        this._avatar2.transform.localScale = moveStartScale;
        this._avatar2.Play("TownRun_01");
        return HOTween.To(this._avatar2.transform, duration,
            new TweenParms()
            .Prop("localPosition", movePosition)
            .Prop("localScale", moveEndScale)
            .Ease(EaseType.Linear)
            .OnComplete(delegate
            {
                this._avatar2.Play("SweepCloth");
                this._avatar2.transform.localScale = stopScale;
            }));
    }

    /// <summary>
    /// Each tweener is killed only if one was ever created; the avatars stay where they are and the
    /// props keep their current visibility.
    /// </summary>
    public void Stop()
    {
        this._idleType = CutieAnimationController.IdleType.None;
        this.StopCoroutine("CoTalk");
        this.StopCoroutine("CoSweepAvatar1");
        this.StopCoroutine("CoSweepAvatar2");
        if (this._avatar1Tweener != null)
        {
            this._avatar1Tweener.Kill();
        }
        if (this._avatar2Tweener != null)
        {
            this._avatar2Tweener.Kill();
        }
    }
}
