using UnityEngine;

/// <summary>
/// Moves its children so that its own origin sits on their bottom edge (PivotY.Down: they open
/// upwards from it) or their top edge (PivotY.Up: they open downwards).
/// </summary>
public class PivotController : MonoBehaviour
{
	public enum PivotY
	{
		Up,
		Down,
	}

	public PivotY pivotY = PivotY.Up;

	public void SetPivotByChildren()
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
		float edge = pivotY == PivotY.Down ? bounds.min.y : bounds.max.y;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			Vector3 position = child.localPosition;
			position.y -= edge;
			child.localPosition = position;
		}
	}
}
