/*
 * On each LateUpdate, copies the target's world x and/or y, chosen by the _x and _y flags, onto
 * this object's position and keeps its own z. With both flags off, the position is rewritten
 * unchanged. Running in LateUpdate means moves the target made in Update that frame are already
 * applied.
 */
using UnityEngine;

/// <summary>
/// TrackingObject : 追う側
/// 指定されたオブジェクトを常に追いかける
/// </summary>
public class TrackingObject : MonoBehaviour {

	[SerializeField]
	private Transform _target;	// 追われるオブジェクト

	/// <summary>
	/// Cached in Awake so the transform is not fetched every frame.
	/// </summary>
	private Transform _cachedTransform;


	[SerializeField]
	private bool _x = true;

	[SerializeField]
	private bool _y = true;

	// OnAwake
	void Awake () {
		// 参照を保持
		this._cachedTransform = this.transform;	
	}

	// OnLateUpdate : Update()の後に行う更新処理
	void LateUpdate () {
		
		// Without a target, the error is logged every frame and nothing moves.
		if (this._target == null) {
			Debug.LogError (this.name + "object無法被 _target 指定");
			return;
		}
		
		// 追われる側の座標を取得
		float targetPosX = this._target.position.x;
		float targetPosY = this._target.position.y;

		// 追いかける側の座標を取得
		float obtainPosX = this._cachedTransform.position.x;
		float obtainPosY = this._cachedTransform.position.y;
		float obtainPosZ = this._cachedTransform.position.z;

		// 座標変換されるVector3
		Vector3 nextPosition;
		nextPosition = new Vector3 ();

		if (this._x == true && this._y == true) {
			nextPosition = new Vector3 (targetPosX, targetPosY, obtainPosZ);
		}
		else if (this._x == true && this._y == false) {
			nextPosition = new Vector3 (targetPosX, obtainPosY, obtainPosZ);
		}
		else if (this._x == false && this._y == true) {
			nextPosition = new Vector3 (obtainPosX, targetPosY, obtainPosZ);
		}
		else {
			nextPosition = new Vector3 (obtainPosX, obtainPosY, obtainPosZ);
		}


		// 追いかける側オブジェクトに座標代入
		this._cachedTransform.position = nextPosition;

	}
}
