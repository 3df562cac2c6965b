/*
 * Plays the attack-fail sound when an animation event calls AnimationEventBreak.
 */
using UnityEngine;

public class MeteorBreakMoon : MonoBehaviour {
    private void AnimationEventBreak() {
        SoundManager.Instance.PlaySE(SeId.AttackFail);
    }
}
