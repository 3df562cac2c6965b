/*
 * Stretches and rotates a UIWidget so that one edge spans two given points. StretchWidth sets the
 * width to their distance and turns the widget to the line's angle. StretchHeight does the same
 * with height and a 90-degree offset. By default the points are in world space and are converted
 * into the parent's local space. The widget is then moved to the point that matches its pivot.
 */
using UnityEngine;

public class UIWidgetStretcher : MonoBehaviour {
	public UIWidget widget;
	
	// Use this for initialization
	void Awake () {
		if (widget == null) {
			widget = GetComponent<UIWidget>();
		}
	}

	public void StretchWidth(Vector2 leftPosition, Vector2 rightPosition, bool worldSpace = true) {
		if (widget == null) {
			Debug.LogError("widget is null");
		}
		
		// Casting to Vector2 drops the converted z.
		var pLeft  = worldSpace ? (Vector2)widget.transform.parent.InverseTransformPoint(leftPosition) : leftPosition;
		var pRight = worldSpace ? (Vector2)widget.transform.parent.InverseTransformPoint(rightPosition) : rightPosition;
		
		// The distance is truncated to int; e.g. points (0,0) and (30,40) give a width of 50.
		widget.width = (int)Vector2.Distance(pLeft, pRight);

		// E.g. left (0,0) and right (0,10) give 90 degrees; the x and y rotations are kept and
		// only z is replaced.
		var angle = Mathf.Atan2(pRight.y - pLeft.y, pRight.x - pLeft.x) * Mathf.Rad2Deg;
		widget.transform.localRotation = Quaternion.Euler(widget.transform.localRotation.eulerAngles.x, widget.transform.localRotation.eulerAngles.y, angle);
		
		// The pivot's column decides placement: left pivots go to the left point, centre ones to
		// the midpoint, right ones to the right point; e.g. Center with (0,0) and (30,40) goes to
		// (15,20).
		switch (widget.pivot) {
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.BottomLeft:
				widget.transform.localPosition = new Vector3(pLeft.x, pLeft.y, widget.transform.localPosition.z);
				break;
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Bottom:
				widget.transform.localPosition = new Vector3((pLeft.x + pRight.x) / 2, (pLeft.y + pRight.y) / 2, widget.transform.localPosition.z);
				break;
			case UIWidget.Pivot.TopRight:
			case UIWidget.Pivot.Right:
			case UIWidget.Pivot.BottomRight:
				widget.transform.localPosition = new Vector3(pRight.x, pRight.y, widget.transform.localPosition.z);
				break;
		}
	}
	
	public void StretchHeight(Vector2 topPosition, Vector2 bottomPosition, bool worldSpace = true) {
		if (widget == null) {
			Debug.LogError("widget is null");
		}
		
		var pTop    = worldSpace ? (Vector2)widget.transform.parent.InverseTransformPoint(topPosition) : topPosition;
		var pBottom = worldSpace ? (Vector2)widget.transform.parent.InverseTransformPoint(bottomPosition) : bottomPosition;
		
		widget.height = (int)Vector2.Distance(pTop, pBottom);
		
		// Subtracting 90 makes a vertical line from bottom (0,0) to top (0,10) give 0 degrees,
		// leaving the widget upright.
		var angle = Mathf.Atan2(pTop.y - pBottom.y, pTop.x - pBottom.x) * Mathf.Rad2Deg - 90.0f;
		widget.transform.localRotation = Quaternion.Euler(widget.transform.localRotation.eulerAngles.x, widget.transform.localRotation.eulerAngles.y, angle);
		
		// Here the pivot's row decides: top pivots go to the top point, middle ones to the
		// midpoint, bottom ones to the bottom point.
		switch (widget.pivot) {
			case UIWidget.Pivot.TopLeft:
			case UIWidget.Pivot.Top:
			case UIWidget.Pivot.TopRight:
				widget.transform.localPosition = new Vector3(pTop.x, pTop.y, widget.transform.localPosition.z);
				break;
			case UIWidget.Pivot.Left:
			case UIWidget.Pivot.Center:
			case UIWidget.Pivot.Right:
				widget.transform.localPosition = new Vector3((pTop.x + pBottom.x) / 2, (pTop.y + pBottom.y) / 2, widget.transform.localPosition.z);
				break;
			case UIWidget.Pivot.BottomLeft:
			case UIWidget.Pivot.Bottom:
			case UIWidget.Pivot.BottomRight:
				widget.transform.localPosition = new Vector3(pBottom.x, pBottom.y, widget.transform.localPosition.z);
				break;
		}
	}
}
