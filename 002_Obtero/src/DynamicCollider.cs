using UnityEngine;

/// <summary>
/// Fits the box collider on its object to the widget bounds of a target (by default the object
/// itself), so taps reach all that shows. With auto it refits every frame, or once with
/// runOnlyOnce.
/// </summary>
public class DynamicCollider : MonoBehaviour
{
	public Transform target;
	public bool auto = true;
	public bool runOnlyOnce;

	private bool _done;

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
		var box = GetComponent<BoxCollider>();
		if (box == null)
		{
			box = gameObject.AddComponent<BoxCollider>();
		}
		Transform content = target != null ? target : transform;
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, content);
		box.center = bounds.center;
		box.size = new Vector3(bounds.size.x, bounds.size.y, 0f);
		_done = true;
	}
}
