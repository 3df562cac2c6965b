/*
 * Flies a ball with a curved trail from a start point and scale to an end point at scale one,
 * fading its shadow over the same time. CoPlay waits until the tween completes or Stop clears it.
 * LateUpdate keeps the trail width tied to the ball's current scale.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

public class MiniGameKnockBall : BaseScript 
{
    [SerializeField]
    private Transform _ball;

    [SerializeField]
    private CustomCurveTrail _curveTrail;

    [SerializeField]
    private ColorObject _shadow;

    private Tweener _tweener;

    public virtual void Setup()
    {
        _ball.gameObject.SetActive(false);
        _curveTrail.gameObject.SetActive(false);
    }

    public void Play(Vector3 startingPosition, Vector3 startingScale, Vector3 endingPosition, float time)
    {
        StartCoroutine(CoPlay(startingPosition, startingScale, endingPosition, time));
    }

    protected virtual IEnumerator CoPlay(Vector3 startingPosition, Vector3 startingScale, Vector3 endingPosition, float time)
    {
        _ball.gameObject.SetActive(true);
        _ball.transform.position = startingPosition;
        _ball.transform.localScale = startingScale;
        _curveTrail.Clear();
        _curveTrail.gameObject.SetActive(true);
        _tweener = HOTween.To(_ball, time, new TweenParms().Prop("position", endingPosition).Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));

        _shadow.alpha = 1;
        // EaseInExpo keeps the shadow nearly opaque for most of the flight and fades it near the
        // end.
        _shadow.ChangeAlpha(0, time, null, EaseType.EaseInExpo);      

        while (_tweener != null && !_tweener.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public virtual void Stop()
    {
        if (_tweener != null)
        {
            _tweener.Kill();
            _tweener = null;
        }

        _ball.gameObject.SetActive(false);
        // The trail is left active here; only Setup hides it.
        StopAllCoroutines();
    }

    private void LateUpdate()
    {
        // The width is a sixth of the ball's x scale: a scale of 3 gives 0.5, shrinking to about
        // 0.167 at scale one.
        _curveTrail.SetWidth(_ball.localScale.x / 6);
    }
}
