/*
 * A base for components that react to whether any shield is on screen. Init subscribes to the show
 * and hide events of each shield type not listed in _exclusionShields, and Format removes exactly
 * the same subscriptions, so the list must not change between the two calls. _isDisplaying caches
 * the combined state. Subclasses get ChangeShieldDisplaying only on a real transition, not on
 * every event.
 */
using Beltelio;
using Beltelio.Scene;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shieldの表示状態に影響を受けるハンドラ
/// </summary>
public abstract class ShieldHandler : BaseScript {
    protected bool _isDisplaying;

    [SerializeField]
    private List<ShieldManager.ShieldType> _exclusionShields = new List<ShieldManager.ShieldType>();

    protected abstract void ChangeShieldDisplaying(bool isDisplaying);

    public override void Init() {
        base.Init();
        var shieldManager = Singleton<ShieldManager>.Instance;
        if (!_exclusionShields.Contains(ShieldManager.ShieldType.ClearShield)) {
            shieldManager.onShowClearShield += OnShowShield;
            shieldManager.onHideClearShield += OnHideShield;
        }
        if (!_exclusionShields.Contains(ShieldManager.ShieldType.AlphaShield)) {
            shieldManager.onShowAlphaShield += OnShowShield;
            shieldManager.onHideAlphaShield += OnHideShield;
        }
        if (!_exclusionShields.Contains(ShieldManager.ShieldType.WindowShield)) {
            shieldManager.onShowWindowShield += OnShowShield;
            shieldManager.onHideWindowShield += OnHideShield;
        }
        if (!_exclusionShields.Contains(ShieldManager.ShieldType.SuperShield)) {
            shieldManager.onShowSuperShield += OnShowShield;
            shieldManager.onHideSuperShield += OnHideShield;
        }
        // Records the starting state without calling ChangeShieldDisplaying, so subclasses must
        // apply it themselves.
        _isDisplaying = IsDisplayingShield();
    }

    public override void Format() {
        var shieldManager = Singleton<ShieldManager>.Instance;
        if (!_exclusionShields.Contains(ShieldManager.ShieldType.ClearShield)) {
            shieldManager.onShowClearShield -= OnShowShield;
            shieldManager.onHideClearShield -= OnHideShield;
        }
        if (!_exclusionShields.Contains(ShieldManager.ShieldType.AlphaShield)) {
            shieldManager.onShowAlphaShield -= OnShowShield;
            shieldManager.onHideAlphaShield -= OnHideShield;
        }
        if (!_exclusionShields.Contains(ShieldManager.ShieldType.WindowShield)) {
            shieldManager.onShowWindowShield -= OnShowShield;
            shieldManager.onHideWindowShield -= OnHideShield;
        }
        if (!_exclusionShields.Contains(ShieldManager.ShieldType.SuperShield)) {
            shieldManager.onShowSuperShield -= OnShowShield;
            shieldManager.onHideSuperShield -= OnHideShield;
        }
        base.Format();
    }

    private void OnShowShield() {
        // Any show event from a watched shield is enough to switch on, and repeated shows are
        // ignored.
        if (!_isDisplaying) {
            _isDisplaying = true;
            ChangeShieldDisplaying(_isDisplaying);
        }
    }

    private void OnHideShield() {
        if (_isDisplaying) {
            // A hide only switches off if no other watched shield is still up. For example, with
            // the alpha and window shields both shown, hiding the window shield leaves this true
            // because of the alpha shield.
            _isDisplaying = IsDisplayingShield();
            if (!_isDisplaying) {
                ChangeShieldDisplaying(_isDisplaying);
            }
        }
    }

    private bool IsDisplayingShield() {
        var shieldManager = Singleton<ShieldManager>.Instance;
        // This check walks every ShieldType value automatically, but Init and Format subscribe to
        // each type explicitly.
        foreach (ShieldManager.ShieldType type in Enum.GetValues(typeof(ShieldManager.ShieldType))) {
            if (!_exclusionShields.Contains(type) && shieldManager.IsDisplayingShield(type)) {
                return true;
            }
        }
        return false;
    }
}
