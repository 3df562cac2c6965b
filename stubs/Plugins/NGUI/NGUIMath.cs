// Stand-in for NGUI (outside code that can't be had here): the bounds of the widgets under a transform, in another transform's space.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false);
	}

	// Encloses the corners of every widget under content (active ones only unless considerInactive), as seen from relativeTo;
	// with no widget the bounds are empty at the origin.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
		bool found = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!considerInactive && !w.enabled) continue;
			Vector4 d = w.drawingDimensions;
			Transform wt = w.transform;
			Vector3[] corners =
			{
				new Vector3(d.x, d.y, 0f),
				new Vector3(d.x, d.w, 0f),
				new Vector3(d.z, d.w, 0f),
				new Vector3(d.z, d.y, 0f),
			};
			foreach (Vector3 corner in corners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(wt.TransformPoint(corner));
				if (!found)
				{
					b = new Bounds(p, Vector3.zero);
					found = true;
				}
				else
				{
					b.Encapsulate(p);
				}
			}
		}
		return b;
	}
}
