/*
 * Adds per-axis clamping to UIAnchor: each LateUpdate pulls the object's local position back
 * inside the enabled min/max ranges, so it stays within the limits whatever moved it. Each axis is
 * checked on its own, and the position is written back only when it changed.
 */
using UnityEngine;
using System;

/// <summary>
/// スクロールを制限するアンカー
/// </summary>
public class UIAnchorLimit : UIAnchor {

	/// <summary>
	/// 制限設定
	/// </summary>
	[Serializable]
	public class LimitSetting {
		public bool enable;
		public float min;
		public float max;
	}

	/// <summary>
	/// 横方向の制限設定
	/// </summary>
	[SerializeField]
	private LimitSetting _limitHorizontal;
	/// <summary>
	/// 縦方向の制限設定
	/// </summary>
	[SerializeField]
	private LimitSetting _limitVertical;
	/// <summary>
	/// 親Transformのキャッシュ
	/// </summary>
	private Transform _cacheTransform;
	
	/// <summary>
	/// LateUpdate
	/// </summary>
	private void LateUpdate() {
		if (_cacheTransform == null) {
			_cacheTransform = transform;
		}
		Vector3 pos = _cacheTransform.localPosition;
		// 横方向の制限
		if (_limitHorizontal.enable) {
			// Min is tested first, so with min -100 and max 100, x = 150 becomes 100, x = -120
			// becomes -100 and x = -20 is kept.
			if (pos.x < _limitHorizontal.min) {
				pos.x = _limitHorizontal.min;
			}
			else if (pos.x > _limitHorizontal.max) {
				pos.x = _limitHorizontal.max;
			}
		}
		// 縦方向の制限
		if (_limitVertical.enable) {
			if (pos.y < _limitVertical.min) {
				pos.y = _limitVertical.min;
			}
			else if (pos.y > _limitVertical.max) {
				pos.y = _limitVertical.max;
			}
		}

		if (_cacheTransform.localPosition != pos) {
			_cacheTransform.localPosition = pos;
		}
	}
}
