/*
 * Shows a home-run cut-in: SetUp writes the first argument to the status label when one is
 * assigned, and Play hands the callback to the base coroutine.
 */
using DG.Tweening;
using Beltelio;
using UnityEngine;

public class HomerunAnimation : SpeedScaleAnimation
{
    [SerializeField]
    private UILabel _homerunStatus;

    private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

    public override void SetUp(params object[] args)
    {
        base.SetUp(args);

        if (_homerunStatus != null)
        {
            // args[0] must be a string here.
            _homerunStatus.text = (string)args[0];
        }

        transform.localPosition = new Vector3(1, 0, 1);
    }

    public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
    {
        base.Play(callback, args);

        _callback = callback;

        StartCoroutine(CoPlayAnimation(_callback, "HomerunAnimation"));
    }
}
