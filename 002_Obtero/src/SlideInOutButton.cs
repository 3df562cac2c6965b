/*
 * Wraps a SlideInOutObject as a button whose collider is off while it moves. Show reactivates the
 * slide object if needed, disables input and slides in; on completion it re-enables input and runs
 * the caller's callback once. Hide disables input and slides out, and with HideAction.Disable it
 * deactivates the slide object at the end. Format drops any pending show callback.
 */
using UnityEngine;

using Beltelio;
using Obtero.Util;
using Beltelio.Scene;

public class SlideInOutButton : BaseScript {
	public enum HideAction {
		None,
		Disable,
	};
	[SerializeField]
	protected SlideInOutObject _slideInOut;
	[SerializeField]
	protected Collider _buttonCollider;
	[SerializeField]
	protected HideAction _hideAction;

	private CompleteDelegate _onShowComplete;
	public delegate void CompleteDelegate();

	public bool isShowing {
		get { return _slideInOut.isShow; }
	}
	public bool isTweening {
		get { return _slideInOut.isTweening; }
	}
	public SlideInOutObject slideInOut {
		get { return _slideInOut; }
	}

	public override void Awake() {
		// A button nested deep in a scene held its slide and its collider as children, as the scene file built them.
		if (_slideInOut == null) { _slideInOut = new GameObject("_slideInOut").AddComponent<SlideInOutObject>(); _slideInOut.transform.parent = transform; }
		if (_buttonCollider == null) { _buttonCollider = new GameObject("_buttonCollider").AddComponent<BoxCollider>(); _buttonCollider.transform.parent = transform; }
		base.Awake();
	}

	public void SetEnable( bool isEnable ) {
		if (_buttonCollider != null) {
			_buttonCollider.enabled = isEnable;
		}
	}
	public void Show( bool isImmediate=false, CompleteDelegate onComplete=null ) {
		_onShowComplete = onComplete;
		// Brings back a slide object that an earlier Disable hide turned off.
		if (!_slideInOut.gameObject.activeSelf) {
			_slideInOut.gameObject.SetActive(true);
		}
		// Input stays off until OnShowComplete runs.
		SetEnable( false );
		_slideInOut.SlideIn( isImmediate, OnShowComplete );
	}
	protected virtual void OnShowComplete() {
		SetEnable( true );
		if (_onShowComplete != null) {
			_onShowComplete();
			// Cleared after one call, so a later completion does not repeat it.
			_onShowComplete = null;
		}
	}

	public void Hide( bool isImmediate=false ) {
		SetEnable( false );
		_slideInOut.SlideOut( isImmediate, OnHideComplete );
	}	
	protected virtual void OnHideComplete() {
		// With HideAction.None the slide object stays active and its collider stays disabled.
		switch( _hideAction ) {
		case HideAction.Disable: _slideInOut.gameObject.SetActive(false); break;
		}
	}

	public override void Format() {
		_onShowComplete = null;
		base.Format();
	}
}
