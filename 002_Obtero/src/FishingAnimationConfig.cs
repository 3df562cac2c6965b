/*
 * Fixed HOTween ease types and durations for the S-rank and A-rank promotion animations.
 */
using Holoville.HOTween;

public class FishingAnimationConfig
{
    // ランク昇格（S）
    public const EaseType rankToSEasyType = EaseType.EaseOutSine;
    public const float rankToSDuration = 0.6f;

    // ランク昇格（A）
    public const EaseType rankToAEasyType = EaseType.EaseOutSine;
    public const float rankToADuration = 0.8f;
}
