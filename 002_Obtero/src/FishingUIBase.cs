/*
 * A fishing screen panel that swaps between normal, fever and boss sub-objects and slides itself
 * in and out. While sliding in, its colliders are turned off, and the requested tap state is
 * applied when the slide finishes. Hiding turns them off before sliding out.
 */
using UnityEngine;

public class FishingUIBase : Beltelio.Scene.BaseScript
{
    // 通常用オブジェクト //
    [SerializeField]
    protected SlideInOutObject _slideInOut;
    [SerializeField]
    protected GameObject _normalUI;
    [SerializeField]
    protected GameObject _feverUI;
    [SerializeField]
    protected GameObject _bossUI;
    [SerializeField]
    private Collider[] _colliders;

    protected bool _isBossMode = false;
    protected bool _isFeverMode = false;
    /// <summary>
    /// Holds the tap state that Show asked for until OnShowComplete applies it after the slide-in.
    /// </summary>
    private bool _canTap;
    //=============================================
    public bool isFeverMode { get { return _isFeverMode; } }
    public bool isShowing { get { return _slideInOut.isShow; } }

    public virtual void SetUp(bool isBossMode, bool isFeverMode)
    {
        _isBossMode = isBossMode;
        _isFeverMode = isFeverMode;

        // Boss is applied before fever. The two flags affect separate objects.
        SetBossMode(_isBossMode);
        SetFeverMode(_isFeverMode);
    }

    public virtual void SetFeverMode(bool isFeverMode)
    {
        _isFeverMode = isFeverMode;
        if (_normalUI != null)
        {
            // Normal and fever objects always take opposite states, and a missing one is skipped.
            _normalUI.SetActive(!_isFeverMode);
        }
        if (_feverUI != null)
        {
            _feverUI.SetActive(_isFeverMode);
        }
    }

    public virtual void SetBossMode(bool isBossMode)
    {
        _isBossMode = isBossMode;
        if (_bossUI != null)
        {
            _bossUI.SetActive(_isBossMode);
        }
    }

    public void CanTap(bool canTap)
    {
        // With no collider array this does nothing.
        if (_colliders == null) { return; }
        foreach (Collider collider in _colliders)
        {
            collider.enabled = canTap;
        }
    }

    public virtual void Show(bool canTap = true, bool isImmediate = false)
    {
        if (!_slideInOut.isShow)
        {
            _canTap = canTap;
            CanTap(false);
            _slideInOut.SlideIn(isImmediate, OnShowComplete);
        }
        else
        {
            // An already visible panel only updates its tap state, with no slide.
            CanTap(canTap);
        }
    }

    protected virtual void OnShowComplete()
    {
        CanTap(_canTap);
    }

    public virtual void Hide(bool isImmediate = false)
    {
        // When already hidden this does nothing. The colliders stay off after hiding, because the
        // base OnHideComplete is empty.
        if (_slideInOut.isShow)
        {
            CanTap(false);
            _slideInOut.SlideOut(isImmediate, OnHideComplete);
        }
    }

    protected virtual void OnHideComplete()
    {
    }
}
