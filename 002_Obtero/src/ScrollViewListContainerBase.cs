using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its list items out in lines under its own transform, keeps which of them lie inside the
/// clipping panel, and caches the items it takes off the list for reuse by their prefab.
/// </summary>
public abstract class ScrollViewListContainerBase : MonoBehaviour
{
	[Serializable]
	public class AlignmentData
	{
		public enum Direction
		{
			Horizontal,
			Vertical,
		}

		public enum Pivot
		{
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight,
		}

		// Horizontal: the items of a line stand side by side and the lines go down or up;
		// Vertical: the items of a line stand one above another and the lines go sideways.
		public Direction direction = Direction.Horizontal;
		public Pivot pivot = Pivot.TopLeft;
		public int itemMaxCount = 1;
		public Vector2 padding = Vector2.zero;
		public Vector2 startPosition = Vector2.zero;

		/// <summary>
		/// The signs that turn the distances from the pivot corner into local coordinates: right
		/// and up are positive.
		/// </summary>
		public void GetLineDirectionSign(out int xSign, out int ySign)
		{
			xSign = (pivot == Pivot.TopRight || pivot == Pivot.BottomRight) ? -1 : 1;
			ySign = (pivot == Pivot.TopLeft || pivot == Pivot.TopRight) ? -1 : 1;
		}
	}

	[SerializeField]
	private AlignmentData _alignmentData = new AlignmentData();

	private readonly List<IScrollViewListContainerItem> _listItems = new List<IScrollViewListContainerItem>();
	private readonly Dictionary<int, Stack<IScrollViewListContainerItem>> _cachedItems = new Dictionary<int, Stack<IScrollViewListContainerItem>>();
	private UIScrollView _scrollView;
	private UIPanel _panel;

	/// <summary>While true, Update neither checks the items against the clipping nor hides any.</summary>
	public bool stopClippingUpdateProcess { get; set; }

	public AlignmentData alignmentData { get { return _alignmentData; } }

	public List<IScrollViewListContainerItem> listItems { get { return _listItems; } }

	protected virtual void Update()
	{
		if (stopClippingUpdateProcess)
		{
			return;
		}
		CheckWithinRange(false);
		ApplyOutOfRange();
	}

	/// <summary>
	/// Takes an item of the prefab's kind from the cache, or makes one under this container.
	/// </summary>
	public IScrollViewListContainerItem GetListItemObject(IScrollViewListContainerItem prefab)
	{
		int prefabId = prefab.cachedGameObject.GetInstanceID();
		IScrollViewListContainerItem item = null;
		Stack<IScrollViewListContainerItem> cache;
		if (_cachedItems.TryGetValue(prefabId, out cache))
		{
			while (cache.Count > 0 && item == null)
			{
				var cached = cache.Pop();
				if (cached.cachedGameObject != null)
				{
					item = cached;
				}
			}
		}

		if (item == null)
		{
			GameObject go = Instantiate(prefab.cachedGameObject, transform);
			item = go.GetComponent<IScrollViewListContainerItem>();
			item.instantiatePrefabId = prefabId;
		}

		GameObject itemObject = item.cachedGameObject;
		itemObject.SetActive(true);
		item.cacheBounds = NGUIMath.CalculateRelativeWidgetBounds(itemObject.transform);
		return item;
	}

	public virtual void Clear()
	{
		RemoveRangeInternal(0, _listItems.Count);
	}

	public void Reposition()
	{
		RepositionInternal();
		CheckWithinRange(true);
	}

	/// <summary>Moves the scroll view back to its start and checks the items again.</summary>
	public void ResetScrollView()
	{
		FindScrollView();
		if (_scrollView != null)
		{
			_scrollView.ResetPosition();
		}
		CheckWithinRange(true);
		ApplyOutOfRange();
	}

	protected void AddRangeInternal(List<IScrollViewListContainerItem> items)
	{
		InsertRangeInternal(_listItems.Count, items);
	}

	protected void InsertRangeInternal(int index, List<IScrollViewListContainerItem> items)
	{
		foreach (var item in items)
		{
			Transform itemTransform = item.cachedGameObject.transform;
			if (itemTransform.parent != transform)
			{
				itemTransform.SetParent(transform, false);
			}
		}
		_listItems.InsertRange(index, items);
	}

	/// <summary>Takes the items off the list; those that can be recycled wait hidden in the cache.</summary>
	protected void RemoveRangeInternal(int index, int count)
	{
		if (count <= 0)
		{
			return;
		}
		var removed = _listItems.GetRange(index, count);
		_listItems.RemoveRange(index, count);
		foreach (var item in removed)
		{
			GameObject itemObject = item.cachedGameObject;
			bool toCache = item.canRecycle;
			int prefabId = item.instantiatePrefabId;
			item.OnPreDestroyListItem(toCache);
			if (itemObject == null)
			{
				continue;
			}
			if (toCache)
			{
				itemObject.SetActive(false);
				Stack<IScrollViewListContainerItem> cache;
				if (!_cachedItems.TryGetValue(prefabId, out cache))
				{
					cache = new Stack<IScrollViewListContainerItem>();
					_cachedItems.Add(prefabId, cache);
				}
				cache.Push(item);
			}
			else
			{
				Destroy(itemObject);
			}
		}
	}

	/// <summary>
	/// The start of each slot when slots of the given sizes follow one another from start with
	/// padding between them.
	/// </summary>
	protected float[] GetOffsetList(float[] sizeList, float padding, float start)
	{
		var offsetList = new float[sizeList.Length];
		float offset = start;
		for (int i = 0; i < sizeList.Length; ++i)
		{
			offsetList[i] = offset;
			offset += sizeList[i] + padding;
		}
		return offsetList;
	}

	/// <summary>
	/// Each slot of a line takes the size of its largest item, each line the size of its largest
	/// item, and the lines follow one another from the start position.
	/// </summary>
	protected virtual void RepositionInternal()
	{
		int listCount = _listItems.Count;
		if (listCount == 0)
		{
			return;
		}
		int maxIndexInLine = Mathf.Max(1, _alignmentData.itemMaxCount);
		int lineCount = (listCount + maxIndexInLine - 1) / maxIndexInLine;
		bool isHorizontal = _alignmentData.direction == AlignmentData.Direction.Horizontal;
		int xSign, ySign;
		_alignmentData.GetLineDirectionSign(out xSign, out ySign);

		// Sizes along x and y of each slot (x) and each line (y) for Horizontal, the other way round for Vertical.
		var columnSizes = new float[isHorizontal ? maxIndexInLine : lineCount];
		var rowSizes = new float[isHorizontal ? lineCount : maxIndexInLine];
		for (int i = 0; i < listCount; ++i)
		{
			int column = isHorizontal ? i % maxIndexInLine : i / maxIndexInLine;
			int row = isHorizontal ? i / maxIndexInLine : i % maxIndexInLine;
			var size = _listItems[i].cacheBounds.size;
			columnSizes[column] = Mathf.Max(columnSizes[column], size.x);
			rowSizes[row] = Mathf.Max(rowSizes[row], size.y);
		}

		Vector2 padding = _alignmentData.padding;
		float[] xOffsets = GetOffsetList(columnSizes, padding.x, _alignmentData.startPosition.x);
		float[] yOffsets = GetOffsetList(rowSizes, padding.y, _alignmentData.startPosition.y);
		for (int i = 0; i < listCount; ++i)
		{
			int column = isHorizontal ? i % maxIndexInLine : i / maxIndexInLine;
			int row = isHorizontal ? i / maxIndexInLine : i % maxIndexInLine;
			var item = _listItems[i];
			var center = item.cacheBounds.center;
			item.cachedGameObject.transform.localPosition = new Vector3(
				xSign * (xOffsets[column] + columnSizes[column] * 0.5f) - center.x,
				ySign * (yOffsets[row] + rowSizes[row] * 0.5f) - center.y);
		}
	}

	/// <summary>Tells each item whether it lies inside the clipping now.</summary>
	protected virtual void CheckWithinRange(bool force)
	{
		if (stopClippingUpdateProcess && !force)
		{
			return;
		}
		for (int i = 0; i < _listItems.Count; ++i)
		{
			var item = _listItems[i];
			item.OnCheckWithinRange(IsWithinRange(item));
		}
	}

	/// <summary>Hides what lies outside the clipping; the plain container does no more.</summary>
	protected virtual void ApplyOutOfRange()
	{
		DeactivateOutOfRange();
	}

	protected void DeactivateOutOfRange()
	{
		for (int i = 0; i < _listItems.Count; ++i)
		{
			var item = _listItems[i];
			bool withinRange = IsWithinRange(item);
			if (item.cachedGameObject.activeSelf != withinRange)
			{
				item.cachedGameObject.SetActive(withinRange);
			}
		}
	}

	private void FindScrollView()
	{
		if (_scrollView == null)
		{
			_scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
		if (_panel == null)
		{
			_panel = NGUITools.FindInParents<UIPanel>(gameObject);
		}
	}

	/// <summary>Whether the item's bounds overlap the clipping rectangle of the panel above it.</summary>
	private bool IsWithinRange(IScrollViewListContainerItem item)
	{
		FindScrollView();
		if (_panel == null || _panel.clipping == UIDrawCall.Clipping.None)
		{
			return true;
		}
		Transform itemTransform = item.cachedGameObject.transform;
		Bounds bounds = item.cacheBounds;
		Matrix4x4 toPanel = _panel.worldToLocal;
		Vector3 a = toPanel.MultiplyPoint3x4(itemTransform.TransformPoint(bounds.min));
		Vector3 b = toPanel.MultiplyPoint3x4(itemTransform.TransformPoint(bounds.max));
		Vector4 clip = _panel.clipRange;
		float halfW = clip.z * 0.5f;
		float halfH = clip.w * 0.5f;
		return Mathf.Max(a.x, b.x) >= clip.x - halfW && Mathf.Min(a.x, b.x) <= clip.x + halfW
			&& Mathf.Max(a.y, b.y) >= clip.y - halfH && Mathf.Min(a.y, b.y) <= clip.y + halfH;
	}
}
