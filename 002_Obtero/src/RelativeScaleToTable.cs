using UnityEngine;

/// <summary>
/// Makes the widget it sits on as wide as the table it is listed in (cells and tabs follow the
/// list's width).
/// </summary>
public class RelativeScaleToTable : MonoBehaviour
{
	public UITable targetTable;
	public float offset;

	private void LateUpdate()
	{
		CalculateScale();
	}

	public void CalculateScale()
	{
		var widget = GetComponent<UIWidget>();
		if (widget == null || targetTable == null)
		{
			return;
		}
		var panel = NGUITools.FindInParents<UIPanel>(targetTable.gameObject);
		float width = (panel != null && panel.clipping != UIDrawCall.Clipping.None)
			? panel.clipRange.z
			: NGUIMath.CalculateRelativeWidgetBounds(targetTable.transform).size.x;
		if (width > 0f)
		{
			widget.width = Mathf.RoundToInt(width + offset);
		}
	}
}
