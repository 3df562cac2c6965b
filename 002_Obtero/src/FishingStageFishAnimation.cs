/*
 * Loops a fish animation on a stage. Play starts a clip part-way through, at the fraction
 * _initTime of its length, then starts a coroutine. The coroutine keeps replaying a clip chosen by
 * _animationType and pauses between 0 and 1.5 seconds after each play ends. Normal always selects
 * FishingStageFish1, while RankImprovement picks FishingRankImprovementFish1 or
 * FishingRankImprovementFish2.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishingStageFishAnimation : BaseScript
{
    [SerializeField]
    private Animation _fishAnimation;

    [SerializeField]
    private float _initTime;

    public enum Type
    {
        Normal          = 0,
        RankImprovement = 1,
    }
    [SerializeField]
    private Type _animationType;

    private const string normalAnimationPrefix             = "FishingStageFish";
    private const string rankImprovementAnimationPrefix    = "FishingRankImprovementFish";

    public override void Init()
    {
        base.Init();
        Play();
    }

    public void Play()
    {
        string animationName = GetAnimationName();
        _fishAnimation.Play(animationName);

        // A value of zero or less is replaced with 0.01 and stored back in the field; for example,
        // a 2-second clip with _initTime 0.5 starts at 1 second.
        _initTime = _initTime <= 0 ? 0.01f : _initTime;
        _fishAnimation[animationName].time = _fishAnimation[animationName].length * _initTime;

        StartCoroutine(CoPlay());
    }

    private IEnumerator CoPlay()
    {
        while(true)
        {
            string animationName = GetAnimationName();
            _fishAnimation.Play(animationName);
            while (_fishAnimation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            // Each loop waits a random pause so the fish don't move in step.
            yield return new WaitForSeconds(Random.Range(0f, 1.5f));
        }
    }


    private string GetAnimationName()
    {
        if (_animationType == Type.Normal)
        {
            // The integer overload of Random.Range excludes its maximum, so this always appends 1,
            // while Range(1, 3) below yields 1 or 2.
            return normalAnimationPrefix + Random.Range(1, 2);
        }
        else
        {
            return rankImprovementAnimationPrefix + Random.Range(1, 3);
        }
    }
}
