/*
 * Plays a randomly picked animation from the serialized name list and hands StartAnimationPlay
 * itself to CoWaitAnimation as the next step, so random picks keep chaining.
 */
using System;
using UnityEngine;

public class MobCharaRundomAnimationController : MobCrowdAvatarAnimationControllerBase
{
    [SerializeField]
    private string[] _animationNames;

    public override void StartAnimationPlay(){
        int pickAnimationIndex = UnityEngine.Random.Range(0, _animationNames.Length);
        AnimationPlay(_animationNames[pickAnimationIndex]);
        StartCoroutine(CoWaitAnimation(StartAnimationPlay));
    }
}
