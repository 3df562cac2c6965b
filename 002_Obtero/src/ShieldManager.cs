/*
 * A singleton that owns the clear, alpha and window shield objects and fronts every show and hide
 * request for them. Each Display or Hide forwards to the shield and then fires its show or hide
 * event. A hide event fires only when the shield no longer counts as displayed. The super shield
 * is the window shield raised to a higher panel depth, counted separately. The clear shield
 * follows scene loading, and a tap on any of the three shields asks ApplicationManager to close a
 * window.
 */
using Beltelio;
using System;
using UnityEngine;

public class ShieldManager : Singleton<ShieldManager> {

	public delegate void OnShieldAction();

	public enum ShieldType {
		ClearShield = 1,
		AlphaShield = 2,
		WindowShield = 3,
		SuperShield = 4,
	}

	/** ClearShield **/
	public event OnShieldAction onShowClearShield;

	public event OnShieldAction onHideClearShield;

	/** AlphaShield **/
	public event OnShieldAction onShowAlphaShield;

	public event OnShieldAction onHideAlphaShield;

	/** WindowShield **/
	public event OnShieldAction onShowWindowShield;

	public event OnShieldAction onHideWindowShield;

	/** SuperShield **/
	public event OnShieldAction onShowSuperShield;

	public event OnShieldAction onHideSuperShield;

	public Shield clearShield;
	public ShieldAlpha alphaShield;
	public ShieldColor windowShield;

	/// <summary>
	/// The super shield lifts windowShield to depth 30 and, when its last use ends, sets it to 20.
	/// </summary>
	private const int windowShieldDepth = 20;
	private const int superShieldDepth = 30;
	/// <summary>
	/// Counts nested super shield displays separately from windowShield's own counter.
	/// </summary>
	private int superShieldCounter;

	public override void Init()
	{
		// The clear shield covers the screen from the start of scene loading until it finishes.
		Singleton<SceneManager>.Instance.AddOnStartLoading(DisplayClearShieldInternal);
		Singleton<SceneManager>.Instance.AddOnFinishLoading(HideClearShieldInternal);

        // The three shield fields must be assigned before Init runs.
        this.clearShield.onTapShield += OnTapShield;
        this.alphaShield.onTapShield += OnTapShield;
        this.windowShield.onTapShield += OnTapShield;
    }
    private void OnTapShield()
    {
        Singleton<ApplicationManager>.Instance.TryCloseWindow();
    }

    public bool IsDisplayingShields()
    {
        return this.isDisplayingClearShield || this.isDisplayingSuperShield || this.isDisplayingWindowShield || this.isDisplayingAlphaShield;
    }

    public bool IsDisplayingShield(ShieldType type) {
        bool isDisplaying = false;
        // Values outside the four cases report false.
        switch (type) {
            case ShieldType.ClearShield:
                isDisplaying = this.isDisplayingClearShield;
                break;
            case ShieldType.AlphaShield:
                isDisplaying = this.isDisplayingAlphaShield;
                break;
            case ShieldType.WindowShield:
                isDisplaying = this.isDisplayingWindowShield;
                break;
            case ShieldType.SuperShield:
                isDisplaying = this.isDisplayingSuperShield;
                break;
        }
        return isDisplaying;
    }

	public bool isDisplayingWindowShield {
		get {
			return windowShield.isDisplaying;
		}
	}

	public void DisplayWindowShield(Color color, Action onComplete = null)
	{
		// The colour is applied even when the shield is already shown, recolouring it on screen.
		windowShield.colors = color;
		windowShield.Display(onComplete);

        // Fired on every call, nested or not; ShieldHandler ignores repeats.
        FireShowWindowShieldEvent();
	}

	public void DisplayWindowShield(Action onComplete = null)
	{
		windowShield.Display(onComplete);

        FireShowWindowShieldEvent();
    }

	public void HideWindowShield(Action onComplete = null)
	{
		windowShield.Hide(onComplete);

        FireHideWindowShieldEvent();
    }

	public void PersistWindowShield()
	{
		windowShield.Persist();
	}

    private void FireShowWindowShieldEvent() {
        if (onShowWindowShield != null) {
            onShowWindowShield();
        }
    }

    private void FireHideWindowShieldEvent() {
        // This runs right after Hide has lowered the counter, so the event fires when the counter
        // reaches zero, before the fade-out has finished.
        if (!windowShield.isDisplaying && onHideWindowShield != null) {
            onHideWindowShield();
        }
    }

	public bool isDisplayingAlphaShield {
		get {
			return alphaShield.isDisplaying;
		}
	}

	public void DisplayAlphaShield(Action onComplete = null)
	{
		alphaShield.Display(onComplete);

        FireShowAlphaShieldEvent();
    }

	public void DisplayAlphaShield(float alpha, Action onComplete = null)
	{
		alphaShield.Display(alpha, onComplete);

        FireShowAlphaShieldEvent();
    }
	
	public void DisplayAlphaShield(float alpha, float duration, Action onComplete = null)
	{
		alphaShield.Display(alpha, duration, onComplete);

        FireShowAlphaShieldEvent();
    }
	
	public void HideAlphaShield(Action onComplete = null)
	{
		alphaShield.Hide(onComplete);

        FireHideAlphaShieldEvent();
    }

	public void HideAlphaShield(float duration, Action onComplete = null)
	{
		alphaShield.Hide(duration, onComplete);

        FireHideAlphaShieldEvent();
    }

    private void FireShowAlphaShieldEvent() {
        if (onShowAlphaShield != null) {
            onShowAlphaShield();
        }
    }

    private void FireHideAlphaShieldEvent() {
        if (!isDisplayingAlphaShield && onHideAlphaShield != null) {
            onHideAlphaShield();
        }
    }

	public bool isDisplayingSuperShield {
		get {
			return superShieldCounter > 0;
		}
	}

	public void DisplaySuperShield(Action onComplete = null)
	{
		// The window shield's depth is raised to 30 on each call, even while a normal window
		// shield is already showing.
		++superShieldCounter;
		windowShield.depth = superShieldDepth;
		windowShield.Display(onComplete);

        // Both events fire because the super shield is the same object as the window shield.
        FireShowWindowShieldEvent();
        FireShowSuperShieldEvent();
    }

	public void HideSuperShield(Action onComplete = null)
	{
		// The counter drops only inside the hide callback. For example, two super displays give 2:
		// the first hide's callback runs at once (1, depth stays 30), and the last one runs after
		// the fade (0, depth back to 20, then the super hide event).
		windowShield.Hide(()=>{
            if (onComplete != null) {
                onComplete();
            }
            if (0 == --superShieldCounter) {
                windowShield.depth = windowShieldDepth;
            } else if (0 > superShieldCounter) {
                Debug.LogError("superShieldCounter is negative");
			}
            FireHideSuperShieldEvent();
        });
        // Checks the window shield right away, independently of the super counter update in the
        // callback.
        FireHideWindowShieldEvent();
    }

    private void FireShowSuperShieldEvent() {
        if (onShowSuperShield != null) {
            onShowSuperShield();
        }
    }

    private void FireHideSuperShieldEvent() {
        if (!isDisplayingSuperShield && onHideSuperShield != null) {
            onHideSuperShield();
        }
    }

    public bool isDisplayingClearShield {
		get {
			return clearShield.isDisplaying;
		}
	}

	public void DisplayClearShield(Action onComplete = null)
	{
		clearShield.Display(onComplete);

        FireShowClearShieldEvent();
    }

	/// <summary>
	/// A parameterless wrapper so it can be registered as a scene loading callback.
	/// </summary>
	private void DisplayClearShieldInternal()
	{
		DisplayClearShield(null);
	}

	public void HideClearShield(Action onComplete = null)
	{
		clearShield.Hide(onComplete);

        FireHideClearShieldEvent();
    }

	private void HideClearShieldInternal()
	{
		HideClearShield(null);
	}

    private void FireShowClearShieldEvent() {
        if (onShowClearShield != null) {
            onShowClearShield();
        }
    }

    private void FireHideClearShieldEvent() {
        if (!isDisplayingClearShield && onHideClearShield != null) {
            onHideClearShield();
        }
    }
}
