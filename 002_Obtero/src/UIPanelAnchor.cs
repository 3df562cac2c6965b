/*
 * Each LateUpdate copies the target panel's clip range and world position onto the UIPanel on this
 * object, which Awake caches, so this panel tracks the target.
 */
using UnityEngine;

public class UIPanelAnchor : MonoBehaviour {
	
	[SerializeField]
	private UIPanel _target;

	private UIPanel _panel;
	private Transform _transform;
	
	void Awake() {
		_panel = GetComponent<UIPanel>();
		_transform = transform;
	}
	
	void LateUpdate() {
		_panel.clipRange = _target.clipRange;
		_transform.position = _target.transform.position;
	}
}
