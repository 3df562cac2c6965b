/*
 * Disables this object's collider while any watched shield is shown, and enables it again once
 * they are all hidden.
 */
using UnityEngine;

public class ShieldHandlerCollider : ShieldHandler {
    private Collider _cacheCollider;
    public Collider cacheCollider {
        get {
            if (_cacheCollider == null) {
                // Fetched lazily and may stay null when there is no Collider. UpdateEnabled then
                // does nothing.
                _cacheCollider = GetComponent<Collider>();
            }
            return _cacheCollider;
        }
    }

    public override void Init() {
        base.Init();
        // Applies the state recorded by the base Init, which does not call ChangeShieldDisplaying
        // itself.
        UpdateEnabled(_isDisplaying);
    }

    protected override void ChangeShieldDisplaying(bool isDisplaying) {
        UpdateEnabled(isDisplaying);
    }

    private void UpdateEnabled(bool isDisplaying) {
        if (cacheCollider != null) {
            cacheCollider.enabled = !isDisplaying;
        }
    }
}
