/*
 * Replaces the coroutine-based Play with a direct call to the single avatar's bat animation.
 */
using UnityEngine;

public class DuelPlayBatAnimation : DuelSingleAnimation
{
    public override void Play()
    {
        if(_avatar1 != null)
            _avatar1.PlayBat();
    }
}
