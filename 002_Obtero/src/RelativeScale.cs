using UnityEngine;

/// <summary>
/// Sizes the widget it sits on after a target's widget bounds: on each axis that is on, the
/// target's size plus an offset, kept within min and max (a max of 0 sets no upper limit). With no
/// target, the size is the axis's min. Runs every frame, or once with runOnlyOnce.
/// </summary>
public class RelativeScale : MonoBehaviour
{
	[System.Serializable]
	public class Axis
	{
		public bool enabled = true;
		public float offset;
		public float min;
		public float max;

		public int Calculate(float targetSize)
		{
			float size = Mathf.Max(targetSize + offset, min);
			if (max > 0f)
			{
				size = Mathf.Min(size, max);
			}
			return Mathf.RoundToInt(size);
		}
	}

	public Transform target;
	public Axis x = new Axis();
	public Axis y = new Axis();
	public bool runOnlyOnce;

	private bool _done;

	private void LateUpdate()
	{
		if (runOnlyOnce && _done)
		{
			return;
		}
		CalculateScale();
	}

	public void CalculateScale()
	{
		var widget = GetComponent<UIWidget>();
		if (widget == null)
		{
			return;
		}
		Vector3 size = Vector3.zero;
		if (target != null)
		{
			size = NGUIMath.CalculateRelativeWidgetBounds(target).size;
			size.x *= target.localScale.x;
			size.y *= target.localScale.y;
		}
		if (x.enabled)
		{
			widget.width = x.Calculate(size.x);
		}
		if (y.enabled)
		{
			widget.height = y.Calculate(size.y);
		}
		_done = true;
	}
}
