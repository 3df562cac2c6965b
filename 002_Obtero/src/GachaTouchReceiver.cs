/*
 * Turns NGUI press and drag messages on this object into world and local touch positions for
 * listeners. Each drag step raises onTouch with the offset moved since the previous step, and
 * releasing raises onRelease with zero offsets. Both read the current touch from UICamera, so they
 * depend on running inside NGUI's event dispatch.
 */
using UnityEngine;

public class GachaTouchReceiver : MonoBehaviour
{
	public delegate void TouchDelegate(Vector3 worldPosition, Vector3 localPosition, Vector3 worldOffset, Vector3 localOffset);

	public event TouchDelegate onTouch;

	public event TouchDelegate onRelease;

	void OnPress(bool isPress)
	{
		// Press-down is ignored; only the release is reported.
		if (!isPress)
		{
			Dispatch(true);
		}
	}

	void OnDragStart()
	{
	}

	void OnDrag(Vector2 delta)
	{
		Dispatch(false, delta);
	}

	//--------------------------------------------------------------
	#region Logic

	void Dispatch(bool isRelease, Vector2? delta = null)
	{
		var currentCamera = UICamera.currentTouch.pressedCam;
		var screenPosition = UICamera.currentTouch.pos;
		var worldPosition = currentCamera.ScreenToWorldPoint(screenPosition);
		var localPosition = transform.InverseTransformPoint(worldPosition);

		var worldOffset = Vector3.zero;
		var localOffset = Vector3.zero;

		if (delta != null)
		{
			// The previous screen point is rebuilt by subtracting the drag delta. For example, pos
			// (100,50) with delta (4,0) gives (96,50). Both points are then projected so the
			// offset is in world and local units.
			var oldScreenPosition = screenPosition - delta.Value;
			var oldWorldPosition = currentCamera.ScreenToWorldPoint(oldScreenPosition);
			var oldLocalPosition = transform.InverseTransformPoint(oldWorldPosition);

			worldOffset = worldPosition - oldWorldPosition;
			localOffset = localPosition - oldLocalPosition;
		}

		if (isRelease)
		{
			if (onRelease != null)
			{
				onRelease(worldPosition, localPosition, worldOffset, localOffset);
			}
		}
		else
		{
			if (onTouch != null)
			{
				onTouch(worldPosition, localPosition, worldOffset, localOffset);
			}
		}
	}

	#endregion
	//--------------------------------------------------------------
}
