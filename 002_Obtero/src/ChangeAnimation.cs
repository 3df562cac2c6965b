/*
 * Places itself at local position (1, 0, 1) on setup, then plays by handing the name
 * "ChangeAnimation" and the callback to the base CoPlayAnimation coroutine.
 */
using UnityEngine;
using Beltelio;

public class ChangeAnimation : SpeedScaleAnimation
{
    public override void SetUp(params object[] args)
    {
        base.SetUp(args);

        transform.localPosition = new Vector3(1f, 0f, 1f);
    }
    
    public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
    {
        base.Play(callback, args);

        StartCoroutine(CoPlayAnimation(callback, "ChangeAnimation"));
    }
}
