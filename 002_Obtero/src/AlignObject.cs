/*
 * Moves this object, in its parent's local space, to a chosen edge, corner or center of a target's
 * widget bounds plus an offset, per axis unless that axis is frozen. LateUpdate repeats Reposition
 * while auto is set, and runOnlyOnce stops it after the first successful pass. SetParams re-arms
 * that single pass by clearing _done.
 */
using UnityEngine;

/// <summary>
/// Keeps its object at a point (the pivot) of a target's widget bounds plus an offset; a frozen
/// axis keeps its own position. With auto it follows the target every frame, or once with
/// runOnlyOnce.
/// </summary>
public class AlignObject : MonoBehaviour
{
	[System.Serializable]
	public class Freeze
	{
		public bool x;
		public bool y;

		public Freeze(bool x, bool y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public Transform target;
	public Vector3 offset = Vector3.zero;
	public Freeze freeze = new Freeze(false, false);
	public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
	public bool auto = true;
	public bool runOnlyOnce;

	/// <summary>
	/// Set only by a Reposition that gets past its early return, so a pass without a target or a
	/// parent is retried on the next frame.
	/// </summary>
	private bool _done;

	public void SetParams(Transform target, Vector3 offset, Freeze freeze, UIWidget.Pivot pivot, bool auto, bool runOnlyOnce)
	{
		this.target = target;
		this.offset = offset;
		this.freeze = freeze;
		this.pivot = pivot;
		this.auto = auto;
		this.runOnlyOnce = runOnlyOnce;
		_done = false;
	}

	private void LateUpdate()
	{
		if (!auto || (runOnlyOnce && _done))
		{
			return;
		}
		Reposition();
	}

	public void Reposition()
	{
		if (target == null || transform.parent == null)
		{
			return;
		}
		Transform parent = transform.parent;
		// The bounds come back in the parent's space, which matches the localPosition written
		// below. The position's z is never changed.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(parent, target);
		Vector3 point = bounds.center;
		// Pivots in the middle column (Top, Center, Bottom) keep the center's x. For example,
		// bounds x from -50 to 50 with TopLeft and offset.x 10 gives x = -40.
		switch (pivot)
		{
			case UIWidget.Pivot.TopLeft: case UIWidget.Pivot.Left: case UIWidget.Pivot.BottomLeft:
				point.x = bounds.min.x; break;
			case UIWidget.Pivot.TopRight: case UIWidget.Pivot.Right: case UIWidget.Pivot.BottomRight:
				point.x = bounds.max.x; break;
		}
		switch (pivot)
		{
			case UIWidget.Pivot.TopLeft: case UIWidget.Pivot.Top: case UIWidget.Pivot.TopRight:
				point.y = bounds.max.y; break;
			case UIWidget.Pivot.BottomLeft: case UIWidget.Pivot.Bottom: case UIWidget.Pivot.BottomRight:
				point.y = bounds.min.y; break;
		}
		Vector3 position = transform.localPosition;
		if (!freeze.x)
		{
			position.x = point.x + offset.x;
		}
		if (!freeze.y)
		{
			position.y = point.y + offset.y;
		}
		transform.localPosition = position;
		_done = true;
	}
}
