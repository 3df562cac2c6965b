/*
 * Shows the physical cost as a negative number and toggles whether the button takes taps and plays
 * its animation.
 */
using UnityEngine;

public class DuelStartButton : Beltelio.Scene.BaseScript {
    [SerializeField]
    private Collider _collider;
    [SerializeField]
    private Animation _animation;
    [SerializeField]
    private NumberImage _needPhysical;

    public void Setup(int needPhysical) {
        // A cost of 5 is displayed as -5.
        _needPhysical.number = -needPhysical;
    }

    public void CanTap(bool canTap) {
        _collider.enabled = canTap;
        if (canTap) {
            _animation.Play();
        } else {
            _animation.Stop();
            transform.localScale = Vector3.one;
        }
    }
}
