/*
 * Base for stage objects. Subclasses call SetupData to store the controller and place themselves
 * at the data position, and override OnTouch for player contact. Reset reactivates the object, and
 * Format drops the controller.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Util;

public class CyclingObject :  BaseScript {

	Vector3 _defaultPosition;
	protected Transform _cachedTransform;
	protected CyclingController _controller;

	public override void Awake() {
		base.Awake();
		_cachedTransform = transform;
	}

	
	protected void SetupData (CyclingController controller, CyclingObjectData data) {
		_controller = controller;

		// Re-caches the transform so it is set even if Setup runs before Awake.
		_cachedTransform = transform;
		_cachedTransform.localPosition = data.position;
	}
	
	public virtual void Reset() {
		gameObject.SetActive(true);
	}
	public virtual void OnTouch(CyclingPlayer playerAvatar) {

	}

	public override void Format() {
		base.Format();
		_controller = null;
	}
}
