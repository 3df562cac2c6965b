/*
 * Places itself at local position (1, 0, 1) and fills the team and inning labels, then plays
 * "ChangeSecondAnimation" through the base coroutine.
 */
using UnityEngine;
using Beltelio;

public class ChangeAnimationFieldFirst : SpeedScaleAnimation
{
    [SerializeField]
    private UILabel _teamName;

    [SerializeField]
    private UILabel _inningName;

    public override void SetUp(params object[] args)
    {
        base.SetUp(args);

        transform.localPosition = new Vector3(1f, 0f, 1f);

        // args must hold at least two strings, team name then inning name; otherwise the index or
        // the cast throws.
        _teamName.text = (string)args[0];
        _inningName.text = (string)args[1];
    }

    public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
    {
        base.Play(callback, args);

        StartCoroutine(CoPlayAnimation(callback, "ChangeSecondAnimation"));
    }
}
