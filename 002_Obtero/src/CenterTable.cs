using UnityEngine;

/// <summary>
/// Moves the laid-out table it sits on so that its content is centred on its parent's origin, on
/// the axes asked.
/// </summary>
public class CenterTable : MonoBehaviour
{
	public bool centerX = true;
	public bool centerY = true;

	public void Reposition()
	{
		if (transform.parent == null)
		{
			return;
		}
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform);
		Vector3 position = transform.localPosition;
		if (centerX)
		{
			position.x -= bounds.center.x;
		}
		if (centerY)
		{
			position.y -= bounds.center.y;
		}
		transform.localPosition = position;
	}
}
