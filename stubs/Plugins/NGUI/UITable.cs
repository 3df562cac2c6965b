// Stand-in for NGUI (outside code that can't be had here): lays its children out in rows and columns by the size of their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	// Children per row; 0 puts them all in one row.
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;
	public OnReposition onReposition;

	List<Transform> mChildren;

	// The children the last layout placed (built on first use when no layout ran yet).
	public List<Transform> children
	{
		get
		{
			if (mChildren == null) mChildren = CollectChildren();
			return mChildren;
		}
	}

	void Start()
	{
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Reposition(0);
	}

	// Lays out every child; those before startIndex keep their place but still take up their cell.
	public void Reposition(int startIndex)
	{
		repositionNow = false;
		mChildren = CollectChildren();
		int count = mChildren.Count;
		int cols = columns > 0 ? columns : Mathf.Max(count, 1);
		int rows = (count + cols - 1) / cols;

		float[] left = new float[count];
		float[] top = new float[count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < count; i++)
		{
			Transform t = mChildren[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t, !hideInactive);
			Vector3 scale = t.localScale;
			float x0 = b.min.x * scale.x;
			float x1 = b.max.x * scale.x;
			float y0 = b.min.y * scale.y;
			float y1 = b.max.y * scale.y;
			left[i] = Mathf.Min(x0, x1);
			top[i] = Mathf.Max(y0, y1);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], Mathf.Abs(x1 - x0));
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], Mathf.Abs(y1 - y0));
		}

		for (int i = startIndex < 0 ? 0 : startIndex; i < count; i++)
		{
			int col = i % cols;
			int row = i / cols;
			float x = padding.x;
			for (int c = 0; c < col; c++) x += colWidth[c] + padding.x * 2f;
			float y = padding.y;
			for (int r = 0; r < row; r++) y += rowHeight[r] + padding.y * 2f;

			Transform t = mChildren[i];
			Vector3 pos = t.localPosition;
			pos.x = x - left[i];
			pos.y = -y - top[i];
			t.localPosition = pos;
		}

		if (onReposition != null) onReposition();
	}

	List<Transform> CollectChildren()
	{
		var list = new List<Transform>();
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; i++)
		{
			Transform child = myTrans.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}
