/*
 * Keeps an NGUI scroll view's list of rows: it creates, reuses, inserts, removes and renames row
 * objects, optionally separated by spacer rows, and it lays them out through a UITable. Each frame
 * it compares every row's position with the panel's clip rectangle, switches on rows that come
 * into view at once and queues rows that left it for a later pass, so culling and re-enabling can
 * run in different update phases. Rows can be parked in a cache container instead of destroyed,
 * and later handed out again by exact type. Scroll position is read and set as normalized 0..1
 * values, and rows can be run through a staggered slide animation whose completion is counted
 * here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Beltelio.Scene;
using UnityEngine;
[RequireComponent(typeof(UIScrollView))]
public abstract class ListContainerBase : BaseScript
{
	public delegate void OnComplete();

	public delegate void OnDragFinished(float verticalScrollValue, float horizontalScrollValue);

	public delegate void OnDragWillStart();

	public delegate void OnSetComplete();

	public delegate void OnTableRepositioned();

	/// <summary>
	/// Picks which Unity loop runs a step. Manual means no loop runs it and only direct calls do;
	/// None also makes CheckItemState, SetItemState and ApplyItemState return at once.
	/// </summary>
	public enum UpdateItemStateOn
	{
		Manual,
		Update,
		LateUpdate,
		FixedUpdate,
		None
	}

	[SerializeField]
	protected UITable itemContainerTable;

	[SerializeField]
	protected ListItemBase listItemPrefab;

	[SerializeField]
	protected ListItemBase spacerItemPrefab;

	[SerializeField]
	protected GameObject noItemRoot;

	/// <summary>
	/// The loop that runs CheckItemState, which activates visible rows and queues hidden ones.
	/// </summary>
	[SerializeField]
	public ListContainerBase.UpdateItemStateOn checkActiveItem = ListContainerBase.UpdateItemStateOn.FixedUpdate;

	/// <summary>
	/// The loop that runs ApplyItemState, which switches off the rows queued by the last check.
	/// </summary>
	[SerializeField]
	public ListContainerBase.UpdateItemStateOn applyActiveItemState = ListContainerBase.UpdateItemStateOn.Update;

	[SerializeField]
	protected UIScrollView scrollView;

	protected bool didInitPanel;

	private bool _isBeingDestroy;

	/// <summary>
	/// Rows found outside the clip area by CheckItemState; they stay active until ApplyItemState
	/// empties this list.
	/// </summary>
	protected List<ListItemBase> deactivateTargets = new List<ListItemBase>();

	/// <summary>
	/// The clip range captured in Awake and again on the first Reposition; GetScrollValues,
	/// GetCurrentScrollHeadItem, ScrollToItem and IsOverPanel measure scrolling against it.
	/// </summary>
	protected Vector4 defaultPanelClippingRange = Vector4.zero;

	/// <summary>
	/// The clip range seen by the last check; an unforced check whose range is unchanged does
	/// nothing.
	/// </summary>
	protected Vector4 prevPanelClippingRange = Vector4.zero;

	/// <summary>
	/// Content bounds recomputed on each Reposition and RepositionCustom and zeroed by Clear; used
	/// to turn clip offsets into scroll fractions.
	/// </summary>
	protected Bounds itemContainerTableBounds = default(Bounds);

	/// <summary>
	/// Toggled by OnDragFinishedInternal so that, with a drag effect, onDragFinished is raised on
	/// every second call only.
	/// </summary>
	protected bool didAmountMove = true;

	/// <summary>
	/// Reused by CheckItemState as the clip rectangle in panel space, so no new Rect is built per
	/// pass.
	/// </summary>
	private Rect calcClipRect = default(Rect);

	/// <summary>
	/// Starts true so the first scheduled check runs forced; it is cleared only by the loop that
	/// runs CheckItemState.
	/// </summary>
	private bool isDirty = true;

	[SerializeField]
	private Transform _cachedListItemContainer;

	[SerializeField]
	private bool _useCheckWithInBounds = true;

	/// <summary>
	/// Slides started by the current slide run; OnItemSlideComplete compares its completion count
	/// against this.
	/// </summary>
	protected int _numItemSlide;

	protected int _numItemSlideCompleted;

	protected List<ListItemBase> listItems = new List<ListItemBase>();

	/// <summary>
	/// Parked rows that GetListItemObjectFromCache can hand out again.
	/// </summary>
	private List<ListItemBase> _cachedListItems = new List<ListItemBase>();

	public UITable table
	{
		get
		{
			return this.itemContainerTable;
		}
	}

	protected UIPanel panel
	{
		get
		{
			// Null once the scroll view is destroyed, so callers must check for null before using
			// the panel.
			return (!ListContainerBase.IsDestroiedObject(this.scrollView)) ? this.scrollView.panel : null;
		}
	}

	public Vector3 lastMomentum
	{
		get;
		private set;
	}

	public List<ListItemBase> items
	{
		get
		{
			return this.listItems;
		}
	}

	public int Count
	{
		get
		{
			// Includes spacer rows.
			return (this.listItems == null) ? 0 : this.listItems.Count;
		}
	}

	public int SpacerCount
	{
		get;
		protected set;
	}

	public int CountWithoutSpacer
	{
		get
		{
			return this.Count - this.SpacerCount;
		}
	}

	public Transform cachedListItemContainer
	{
		get
		{
			return this._cachedListItemContainer;
		}
	}

	public bool useCache
	{
		get
		{
			return this._cachedListItemContainer != null;
		}
	}

	public bool useCheckWithInBounds
	{
		get
		{
			return this._useCheckWithInBounds;
		}
	}

	public event ListContainerBase.OnSetComplete onSetComplete;

	public event ListContainerBase.OnDragWillStart onDragWillStart;

	public event ListContainerBase.OnDragFinished onDragFinished;

	public event ListContainerBase.OnTableRepositioned onTableRepositioned;

	public event ListContainerBase.OnComplete onFirstItemSlideComplete;

	public event ListContainerBase.OnComplete onSlideComplete;

	/// <summary>
	/// Also requires the row table to be alive.
	/// </summary>
	public override bool IsUndestroiedNeedObjects()
	{
		return base.IsUndestroiedNeedObjects() && !ListContainerBase.IsDestroiedObject(this.itemContainerTable);
	}

	/// <summary>
	/// Looks for the scroll view first in the serialized field, then among children, then among
	/// parents. The first clip range found becomes both the default range and the last-seen range.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		this.SpacerCount = 0;
		if (this.scrollView == null && (this.scrollView = base.GetComponentInChildren<UIScrollView>()) == null)
		{
			this.scrollView = NGUITools.FindInParents<UIScrollView>(base.transform);
		}
		if (this.scrollView != null)
		{
			this.scrollView.onDragFinished += this.OnDragFinishedInternal;
		}
		if (this.panel != null)
		{
			this.defaultPanelClippingRange = this.panel.clipRange;
			this.prevPanelClippingRange = this.panel.clipRange;
		}
		// A list nested deep in a scene held its rows' table as a child, as the scene file built it.
		if (this.itemContainerTable == null) { this.itemContainerTable = new GameObject("itemContainerTable").AddComponent<UITable>(); this.itemContainerTable.transform.parent = base.transform; }
		// Listens for table layouts so every finished layout re-tests all rows at once through
		// SetItemState.
		if (this.itemContainerTable != null)
		{
			this.itemContainerTable.onReposition += this.OnReposition;
		}
		// With hideInactive off, rows switched off for being out of view keep their slots in the
		// layout, so culling does not move the rows that stay on.
		this.itemContainerTable.hideInactive = false;
		if (this.cachedListItemContainer != null)
		{
			this.cachedListItemContainer.WorldY(this.itemContainerTable.transform.position.y);
		}
	}

	/// <summary>
	/// The three loop methods share one pattern: each runs the check or the apply step only when
	/// that step is assigned to its loop, and the forced flag is consumed only there.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.checkActiveItem == ListContainerBase.UpdateItemStateOn.FixedUpdate)
		{
			this.CheckItemState(this.isDirty);
			this.isDirty = false;
		}
		if (this.applyActiveItemState == ListContainerBase.UpdateItemStateOn.FixedUpdate)
		{
			this.ApplyItemState();
		}
	}

	private void Update()
	{
		// Cached every frame, before the check step, so callers can read the momentum even after
		// the scroll view stops reporting it.
		this.lastMomentum = ((!(this.scrollView != null)) ? Vector3.zero : this.scrollView.currentMomentum);
		if (this.checkActiveItem == ListContainerBase.UpdateItemStateOn.Update)
		{
			this.CheckItemState(this.isDirty);
			this.isDirty = false;
		}
		if (this.applyActiveItemState == ListContainerBase.UpdateItemStateOn.Update)
		{
			this.ApplyItemState();
		}
	}

	private void LateUpdate()
	{
		if (this.checkActiveItem == ListContainerBase.UpdateItemStateOn.LateUpdate)
		{
			this.CheckItemState(this.isDirty);
			this.isDirty = false;
		}
		if (this.applyActiveItemState == ListContainerBase.UpdateItemStateOn.LateUpdate)
		{
			this.ApplyItemState();
		}
		// The hook runs every LateUpdate whatever the item-state settings are.
		this.CheckPosition();
	}

	/// <summary>
	/// Empty hook for subclasses, called once per LateUpdate.
	/// </summary>
	public virtual void CheckPosition()
	{
	}

	public void DragWillStart()
	{
		if (this.onDragWillStart != null)
		{
			this.onDragWillStart();
		}
	}

	/// <summary>
	/// Builds the clip rectangle from the clip range, whose x and y are its center and z and w its
	/// size; for example, (0, 0, 400, 600) gives a rectangle from (-200, -300) with size 400 by
	/// 600. Rows are walked from the far end once the scroll fraction on the movement axis reaches
	/// 0.5, so the rows nearest the visible region come first. The first inactive row under the
	/// pointer ray is switched on without a clip test. Rows in view are switched on at once, while
	/// active rows out of view are only queued for ApplyItemState.
	/// </summary>
	public virtual void CheckItemState(bool force)
	{
		// Skipped when there is no clipping or no UI camera, or when checks are off. An unforced
		// call is also skipped while the clip range matches the last one, which keeps a still list
		// from being re-tested every frame.
		if (this.panel == null || this.panel.clipping == UIDrawCall.Clipping.None || ((!force && this.prevPanelClippingRange == this.panel.clipRange) || CameraManager.uiCamera == null || this.checkActiveItem == ListContainerBase.UpdateItemStateOn.None))
		{
			return;
		}
		this.prevPanelClippingRange = this.panel.clipRange;
		this.calcClipRect.x = this.prevPanelClippingRange.x - this.prevPanelClippingRange.z * 0.5f;
		this.calcClipRect.y = this.prevPanelClippingRange.y - this.prevPanelClippingRange.w * 0.5f;
		this.calcClipRect.width = this.prevPanelClippingRange.z;
		this.calcClipRect.height = this.prevPanelClippingRange.w;
		// Rows queued by an earlier check but not yet applied are dropped here; this pass queues
		// them again if they are still out of view.
		this.deactivateTargets.Clear();
		Ray ray = CameraManager.uiCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit = default(RaycastHit);
		bool pointerItemActivated = false;
		bool skipClipTest = false;
		int lastVisibleIndex = -1;
		int count = this.listItems.Count;
		Vector2 scrollValues = this.GetScrollValues();
		bool walkFromEnd = false;
		if (this.scrollView.movement == UIScrollView.Movement.Horizontal && scrollValues.x >= 0.5f)
		{
			walkFromEnd = true;
		}
		else if (this.scrollView.movement == UIScrollView.Movement.Vertical && scrollValues.y >= 0.5f)
		{
			walkFromEnd = true;
		}
		if (this.useCheckWithInBounds)
		{
			this.panel.IsVisible(this.panel.cachedTransform.position);
			for (int i = 0; i < count; i++)
			{
				ListItemBase listItemBase = (!walkFromEnd) ? this.listItems[i] : this.listItems[count - i - 1];
				// Only inactive rows are ray-tested, and only one per pass, so a tap can still
				// reach a row that was culled. That row gets no OnCheckWithInBounds call this
				// pass.
				if (!pointerItemActivated && !listItemBase.gameObject.activeSelf && listItemBase.collider.Raycast(ray, out raycastHit, float.PositiveInfinity))
				{
					pointerItemActivated = true;
					listItemBase.gameObject.SetActive(true);
				}
				else
				{
					bool isInClip = false;
					if (!skipClipTest)
					{
						Transform transform = listItemBase.transform;
						Vector3 point = this.panel.worldToLocal.MultiplyPoint3x4(transform.position);
						isInClip = this.CheckItemInClip(listItemBase, this.calcClipRect, point);
					}
					if (!isInClip)
					{
						// This condition can only be true when skipClipTest is already true, so skipClipTest
						// stays false and every item is clip-tested.
						if (lastVisibleIndex >= 0 && skipClipTest)
						{
							skipClipTest = true;
						}
						if (listItemBase.gameObject.activeSelf)
						{
							this.deactivateTargets.Add(listItemBase);
						}
					}
					else
					{
						lastVisibleIndex = i;
						listItemBase.gameObject.SetActive(true);
					}
					// Every clip-tested row is told its result, whether or not its active state
					// changed.
					listItemBase.OnCheckWithInBounds(isInClip);
				}
			}
		}
	}

	/// <summary>
	/// Switches off the queued rows from a copy of the list, after the queue is emptied and
	/// destroyed entries are dropped.
	/// </summary>
	protected void ApplyItemState()
	{
		if (this.applyActiveItemState == ListContainerBase.UpdateItemStateOn.None)
		{
			return;
		}
		if (this.deactivateTargets.Count > 0)
		{
			List<ListItemBase> list = new List<ListItemBase>();
			list.AddRange(this.deactivateTargets);
			this.deactivateTargets.Clear();
			list.RemoveAll((ListItemBase o) => o == null || o.gameObject == null);
			foreach (ListItemBase current in list)
			{
				current.gameObject.SetActive(false);
			}
			// If deactivation hid every item, one item at the reached end is turned back on and
			// isDirty is set so the next check pass runs forced. Skipped when listItems is
			// empty.
			if (this.listItems.Count > 0 && !this.listItems.Exists((ListItemBase o) => o.gameObject.activeSelf))
			{
				Vector2 scrollValues = this.GetScrollValues();
				if (this.scrollView.movement == UIScrollView.Movement.Horizontal)
				{
					if (scrollValues.x <= 0f)
					{
						this.listItems[0].gameObject.SetActive(true);
					}
					else if (scrollValues.x >= 1f)
					{
						this.listItems[this.listItems.Count - 1].gameObject.SetActive(true);
					}
				}
				else if (this.scrollView.movement == UIScrollView.Movement.Vertical)
				{
					if (scrollValues.y <= 0f)
					{
						this.listItems[0].gameObject.SetActive(true);
					}
					else if (scrollValues.y >= 1f)
					{
						this.listItems[this.listItems.Count - 1].gameObject.SetActive(true);
					}
				}
				else if (scrollValues.x <= 0f || scrollValues.y <= 0f)
				{
					this.listItems[0].gameObject.SetActive(true);
				}
				else if (scrollValues.x >= 1f || scrollValues.y >= 1f)
				{
					this.listItems[this.listItems.Count - 1].gameObject.SetActive(true);
				}
				this.isDirty = true;
			}
		}
	}

	/// <summary>
	/// A row counts as visible while it is tweening, when its pivot lies inside the clip rectangle,
	/// or when it lies within half a clip size beyond an edge on the movement axis. The pivot is
	/// moved half a width or height toward the center, and the other coordinate is set to the
	/// rectangle's minimum so only the moved axis is tested. For example, with the rectangle
	/// spanning x -200..200, a row at x 350 is tested at 150 and counts as visible; a row at 450 is
	/// tested at 250 and does not.
	/// </summary>
	private bool CheckItemInClip(ListItemBase item, Rect calcClipRect, Vector3 posInPanel)
	{
		Vector2 clipCenter = calcClipRect.center;
		float halfWidth = calcClipRect.width * 0.5f;
		float halfHeight = calcClipRect.height * 0.5f;
		bool isVisible = false;
		isVisible = item.isTweening;
		Vector3 point = posInPanel;
		if (!isVisible)
		{
			isVisible = calcClipRect.Contains(posInPanel);
		}
		if (!isVisible && (this.scrollView.movement == UIScrollView.Movement.Horizontal || this.scrollView.movement == UIScrollView.Movement.Unrestricted))
		{
			point.x += ((posInPanel.x <= clipCenter.x) ? halfWidth : (-halfWidth));
			point.y = calcClipRect.y;
			isVisible |= calcClipRect.Contains(point);
		}
		if (!isVisible && (this.scrollView.movement == UIScrollView.Movement.Vertical || this.scrollView.movement == UIScrollView.Movement.Unrestricted))
		{
			point.y += ((posInPanel.y <= clipCenter.y) ? halfHeight : (-halfHeight));
			point.x = calcClipRect.x;
			isVisible |= calcClipRect.Contains(point);
		}
		return isVisible;
	}

	/// <summary>
	/// Unlike CheckItemState, sets every row's active state at once with nothing queued or
	/// ray-tested, and converts positions through the panel transform. It is reached from the
	/// table's reposition callback.
	/// </summary>
	private void SetItemState()
	{
		if (this.panel == null || this.panel.clipping == UIDrawCall.Clipping.None || CameraManager.uiCamera == null || this.checkActiveItem == ListContainerBase.UpdateItemStateOn.None)
		{
			return;
		}
		Vector4 clipRange = this.panel.clipRange;
		Rect rect = default(Rect);
		rect.x = clipRange.x - clipRange.z * 0.5f;
		rect.y = clipRange.y - clipRange.w * 0.5f;
		rect.width = clipRange.z;
		rect.height = clipRange.w;
		if (this.useCheckWithInBounds)
		{
			for (int i = 0; i < this.listItems.Count; i++)
			{
				ListItemBase listItemBase = this.listItems[i];
				Transform transform = listItemBase.transform;
				Vector3 point = this.panel.cachedTransform.InverseTransformPoint(transform.position);
				bool isInView = this.CheckItemInClip(listItemBase, rect, point);
				if (!isInView)
				{
					listItemBase.gameObject.SetActive(false);
				}
				else
				{
					listItemBase.gameObject.SetActive(true);
				}
				listItemBase.OnCheckWithInBounds(isInView);
			}
		}
	}

	/// <summary>
	/// Always forces a check after a drag. With listeners and a drag effect, the first call sets
	/// the toggle and returns, and the next call raises the event, so the event fires on every
	/// second call. GetScrollValues returns (horizontal, vertical), so the values are swapped here
	/// to match the delegate's vertical-first order.
	/// </summary>
	protected virtual void OnDragFinishedInternal()
	{
		this.CheckItemState(true);
		if (this.onDragFinished == null)
		{
			return;
		}
		if (this.didAmountMove && this.scrollView.dragEffect != UIScrollView.DragEffect.None)
		{
			this.didAmountMove = false;
			return;
		}
		this.didAmountMove = true;
		Vector2 scrollValues = this.GetScrollValues();
		this.onDragFinished(scrollValues.y, scrollValues.x);
	}

	/// <summary>
	/// The flag stops UpdateNoItemActive from toggling the empty-state object while Clear tears the
	/// rows down. The drag-start and slide events are not cleared here.
	/// </summary>
	public override void OnDestroy()
	{
		this._isBeingDestroy = true;
		if (this.scrollView != null)
		{
			this.scrollView.onDragFinished -= this.OnDragFinishedInternal;
		}
		if (this.itemContainerTable != null)
		{
			this.itemContainerTable.onReposition -= this.OnReposition;
		}
		this.onSetComplete = null;
		this.onDragFinished = null;
		this.onTableRepositioned = null;
		this.Clear();
		base.OnDestroy();
		this._isBeingDestroy = false;
	}

	/// <summary>
	/// Rows go back to the cache or are destroyed. The Reposition call recomputes the bounds, and
	/// the line after it zeroes them again, so an empty list reports zero-size content.
	/// </summary>
	public virtual void Clear()
	{
		if (this.listItems != null)
		{
			foreach (ListItemBase current in this.listItems)
			{
				this.DestroyListItem(current);
			}
			this.listItems.Clear();
		}
		this.SpacerCount = 0;
		this.deactivateTargets.Clear();
		this.Reposition(true, true, 0);
		this.itemContainerTableBounds = default(Bounds);
	}

	/// <summary>
	/// Takes a row from the cache or from the row prefab and appends it as a regular row.
	/// </summary>
	public T CreateListItem<T>(bool reposition) where T : ListItemBase
	{
		T listItemObject = this.GetListItemObject<T>();
		return this.CreateListItem(listItemObject, reposition);
	}

	public T CreateListItem<T>(T item, bool reposition) where T : ListItemBase
	{
		// Names use the prefab name plus the row's new index padded to eight digits, e.g. index 3
		// gives the suffix 00000003.
		item.gameObject.name = this.listItemPrefab.gameObject.name + this.listItems.Count.ToString("00000000");
		item.isSpacer = false;
		this.listItems.Add(item);
		this.UpdateNoItemActive();
		if (reposition)
		{
			this.Reposition(false, true, 0);
		}
		return item;
	}

	/// <summary>
	/// Appends a spacer built from the spacer prefab, or does nothing and returns null when there
	/// is no spacer prefab. The name comes from the row prefab with a _spacer suffix. Spacers are
	/// always instantiated, never taken from the cache.
	/// </summary>
	protected T CreateSpacer<T>(bool reposition) where T : ListItemBase
	{
		T result = null;
		if (this.spacerItemPrefab != null)
		{
			GameObject gameObject = NGUITools.AddChild(this.itemContainerTable.gameObject, this.spacerItemPrefab.gameObject);
			gameObject.gameObject.name = this.listItemPrefab.gameObject.name + this.listItems.Count.ToString("00000000") + "_spacer";
			result = gameObject.GetComponent<T>();
			result.isSpacer = true;
			this.listItems.Add(result);
			this.UpdateNoItemActive();
			if (reposition)
			{
				this.Reposition(false, true, 0);
			}
			this.SpacerCount++;
		}
		return result;
	}

	/// <summary>
	/// The index counts regular rows only. On success the rows are renamed to their new positions
	/// and the empty-state object is updated.
	/// </summary>
	public bool RemoveItemAt(int index, bool removeSpacer = true, bool reposition = true, bool isResetScrollView = true)
	{
		if (this.RemoveItemAtInternal(index, removeSpacer))
		{
			this.Rename();
			this.UpdateNoItemActive();
			if (reposition)
			{
				this.Reposition(false, isResetScrollView, 0);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// The count is capped at the total row count, spacers included. Every removal uses the same
	/// index because each one shifts the following rows down. With repositionAtOnce off, each
	/// removal may lay out the table on its own.
	/// </summary>
	public void RemoveRange(int from, int count, bool removeSpacer = true, bool reposition = true, bool repositionAtOnce = true)
	{
		if (count > this.listItems.Count)
		{
			count = this.listItems.Count;
		}
		if (count <= 0)
		{
			return;
		}
		if (count == 1)
		{
			this.RemoveItemAt(from, removeSpacer, reposition, true);
		}
		else
		{
			for (int i = 0; i < count; i++)
			{
				if (repositionAtOnce)
				{
					this.RemoveItemAtInternal(from, removeSpacer);
				}
				else
				{
					this.RemoveItemAt(from, removeSpacer, reposition, true);
				}
			}
			this.Rename();
			if (reposition && repositionAtOnce)
			{
				this.Reposition(false, true, 0);
			}
		}
	}

	/// <summary>
	/// Finds the index-th regular row by skipping spacers; a negative index or one past the regular
	/// rows matches nothing and returns false. With removeSpacer, the unbroken run of spacers just
	/// before the row goes too: in [A, s1, s2, B], removing index 1 takes B, s2 and s1 and stops at
	/// A. The row is switched off and detached before DestroyListItem caches or destroys it.
	/// </summary>
	private bool RemoveItemAtInternal(int index, bool removeSpacer = true)
	{
		if (this.listItems == null || index >= this.listItems.Count)
		{
			return false;
		}
		ListItemBase listItemBase = null;
		int nonSpacerIndex = -1;
		for (int i = 0; i < this.listItems.Count; i++)
		{
			if (!this.listItems[i].isSpacer)
			{
				nonSpacerIndex++;
				if (index == nonSpacerIndex)
				{
					listItemBase = this.listItems[i];
					break;
				}
			}
		}
		if (listItemBase == null)
		{
			return false;
		}
		if (removeSpacer)
		{
			int indexBefore = this.listItems.IndexOf(listItemBase) - 1;
			for (int j = indexBefore; j >= 0; j--)
			{
				ListItemBase precedingItem = this.listItems[j];
				if (!precedingItem.isSpacer)
				{
					break;
				}
				this.SpacerCount--;
				this.listItems.Remove(precedingItem);
				this.deactivateTargets.Remove(precedingItem);
				this.DestroyListItem(precedingItem);
			}
		}
		// Keeps the spacer count from going below zero when the list holds spacers it did not
		// count.
		if (this.SpacerCount < 0)
		{
			this.SpacerCount = 0;
		}
		this.listItems.Remove(listItemBase);
		this.deactivateTargets.Remove(listItemBase);
		if (listItemBase.gameObject != null)
		{
			listItemBase.gameObject.SetActive(false);
			listItemBase.transform.parent = null;
			this.DestroyListItem(listItemBase);
		}
		return true;
	}

	/// <summary>
	/// With ignoreSpacer the index is a raw position in the list, spacers included, and List.Insert
	/// throws when it exceeds the count. Otherwise it is the position among regular rows, and an
	/// index past the last regular row appends. Returns null, and changes nothing, when there is no
	/// row prefab.
	/// </summary>
	public T Insert<T>(int to, bool ignoreSpacer = true, bool reposition = true) where T : ListItemBase
	{
		T t = null;
		if (this.listItemPrefab != null)
		{
			t = this.GetListItemObject<T>();
			t.isSpacer = false;
			if (ignoreSpacer)
			{
				this.listItems.Insert(to, t);
			}
			else
			{
				bool inserted = false;
				int nonSpacerPosition = -1;
				for (int i = 0; i < this.listItems.Count; i++)
				{
					if (!this.listItems[i].isSpacer)
					{
						nonSpacerPosition++;
						if (nonSpacerPosition == to)
						{
							this.listItems.Insert(i, t);
							inserted = true;
							break;
						}
					}
				}
				if (!inserted)
				{
					this.listItems.Add(t);
				}
			}
			this.UpdateNoItemActive();
			this.Rename();
			if (reposition)
			{
				this.Reposition(false, true, 0);
			}
		}
		return t;
	}

	/// <summary>
	/// Same positioning rules as Insert, but builds a spacer from the spacer prefab and counts it
	/// in SpacerCount; returns null when there is no spacer prefab.
	/// </summary>
	public T InsertSpacer<T>(int to, bool ignoreSpacer = true, bool reposition = true) where T : ListItemBase
	{
		T t = null;
		if (this.spacerItemPrefab != null)
		{
			GameObject gameObject = NGUITools.AddChild(this.itemContainerTable.gameObject, this.spacerItemPrefab.gameObject);
			t = gameObject.GetComponent<T>();
			t.isSpacer = true;
			if (ignoreSpacer)
			{
				this.listItems.Insert(to, t);
			}
			else
			{
				bool inserted = false;
				int realItemIndex = -1;
				for (int i = 0; i < this.listItems.Count; i++)
				{
					if (!this.listItems[i].isSpacer)
					{
						realItemIndex++;
						if (realItemIndex == to)
						{
							this.listItems.Insert(i, t);
							inserted = true;
							break;
						}
					}
				}
				if (!inserted)
				{
					this.listItems.Add(t);
				}
			}
			this.SpacerCount++;
			this.UpdateNoItemActive();
			this.Rename();
			if (reposition)
			{
				this.Reposition(false, true, 0);
			}
		}
		return t;
	}

	/// <summary>
	/// Each row is inserted at the same index, so later rows push earlier ones back. For example,
	/// three inserts at 2 leave the list order X3, X2, X1 from index 2, while the returned list
	/// keeps creation order. An index at or past the end becomes the last index, so new rows go
	/// before the current last row.
	/// </summary>
	protected List<T> InsertRange<T>(int to, int count, bool ignoreSpacer = true, bool repositionAtOnce = true) where T : ListItemBase
	{
		if (to >= this.listItems.Count)
		{
			// With an empty list the target is index 0.
			to = Math.Max(this.listItems.Count - 1, 0);
		}
		List<T> list = new List<T>();
		for (int i = 0; i < count; i++)
		{
			list.Add(this.Insert<T>(to, ignoreSpacer, !repositionAtOnce));
		}
		if (list.Count > 0 && repositionAtOnce)
		{
			this.Rename();
			this.Reposition(false, true, 0);
		}
		return list;
	}

	/// <summary>
	/// Brings the number of regular rows to targetCount, with negative values treated as zero: zero
	/// clears, a surplus is removed from the tail by regular-row index, and a shortfall is
	/// appended. Layout runs only when the count changed, but onSetComplete is raised every time.
	/// Returns the regular rows in order.
	/// </summary>
	protected List<ListItemBase> Set<T>(int targetCount, bool reposition) where T : ListItemBase
	{
		if (targetCount < 0)
		{
			targetCount = 0;
		}
		int countWithoutSpacer = this.CountWithoutSpacer;
		if (targetCount == 0)
		{
			this.Clear();
		}
		else if (countWithoutSpacer > targetCount)
		{
			this.RemoveRange(targetCount, countWithoutSpacer - targetCount, true, false, true);
		}
		else if (countWithoutSpacer < targetCount)
		{
			int missingCount = targetCount - countWithoutSpacer;
			for (int i = 0; i < missingCount; i++)
			{
				this.CreateListItem<T>(false);
			}
		}
		if (this.CountWithoutSpacer != countWithoutSpacer && reposition)
		{
			this.Reposition(false, true, 0);
		}
		this.OnSetted();
		return this.listItems.FindAll((ListItemBase o) => !o.isSpacer);
	}

	/// <summary>
	/// Coroutine form that matches the rows to the params by raw position, spacers included. Extra
	/// rows past the param count are cached or destroyed, and missing ones are appended. A row is
	/// set up only when its current param is a different one, and the coroutine waits a frame after
	/// each setup, so changes are spread over frames while unchanged rows cost none.
	/// </summary>
	protected IEnumerator CoSet<T>(List<ListItemParam> listItemParams, bool reposition) where T : ListItemBase
	{
		int n = listItemParams.Count;
		int curCount = this.listItems.Count;
		if (curCount > n)
		{
			for (int i = n; i < curCount; i++)
			{
				this.DestroyListItem(this.listItems[i]);
			}
			this.listItems.RemoveRange(n, curCount - n);
		}
		for (int i = 0; i < n; i++)
		{
			ListItemBase item = null;
			if (i < this.listItems.Count)
			{
				item = this.listItems[i];
			}
			else
			{
				item = this.CreateListItem<T>(false);
			}
			if (item.currentListItemParam != listItemParams[i])
			{
				item.SetUp(listItemParams[i]);
				yield return null;
			}
		}
		yield return null;
		if (reposition)
		{
			this.Reposition(false, true, 0);
		}
		this.OnSetted();
		yield break;
	}

	protected IEnumerator CoSet<I, P>(List<P> listItemParams, bool reposition) where I : ListItemBase where P : ListItemParam
	{
		int n = listItemParams.Count;
		int curCount = this.listItems.Count;
		if (curCount > n)
		{
			for (int i = n; i < curCount; i++)
			{
				this.DestroyListItem(this.listItems[i]);
			}
			this.listItems.RemoveRange(n, curCount - n);
		}
		for (int i = 0; i < n; i++)
		{
			ListItemBase item = null;
			if (i < this.listItems.Count)
			{
				item = this.listItems[i];
			}
			else
			{
				item = this.CreateListItem<I>(false);
			}
			// The object casts force a reference comparison, whatever equality operator the param
			// type defines.
			if ((object)item.currentListItemParam != (object)listItemParams[i])
			{
				item.SetUp(listItemParams[i]);
				yield return null;
			}
		}
		yield return null;
		if (reposition)
		{
			this.Reposition(false, true, 0);
		}
		this.OnSetted();
		yield break;
	}

	/// <summary>
	/// Like Set, but adds a spacer before each new row, except the very first when the list starts
	/// without regular rows. Growing from 0 to 3 gives item, spacer, item, spacer, item; growing
	/// from 2 to 3 gives spacer, item.
	/// </summary>
	protected List<ListItemBase> SetAndAddSpacer<TIteam, TSpacer>(int targetCount, bool reposition) where TIteam : ListItemBase where TSpacer : ListItemBase
	{
		if (targetCount < 0)
		{
			targetCount = 0;
		}
		int countWithoutSpacer = this.CountWithoutSpacer;
		if (targetCount == 0)
		{
			this.Clear();
		}
		else if (countWithoutSpacer > targetCount)
		{
			this.RemoveRange(targetCount, countWithoutSpacer - targetCount, true, false, true);
		}
		else if (countWithoutSpacer < targetCount)
		{
			int addCount = targetCount - countWithoutSpacer;
			bool needSpacer = countWithoutSpacer > 0;
			for (int i = 0; i < addCount; i++)
			{
				if (needSpacer)
				{
					this.CreateSpacer<TSpacer>(false);
				}
				this.CreateListItem<TIteam>(false);
				needSpacer = true;
			}
		}
		if (this.CountWithoutSpacer != countWithoutSpacer && reposition)
		{
			this.Reposition(false, true, 0);
		}
		this.OnSetted();
		return this.listItems.FindAll((ListItemBase o) => !o.isSpacer);
	}

	private void OnSetted()
	{
		if (this.onSetComplete != null)
		{
			this.onSetComplete();
		}
	}

	/// <summary>
	/// Lays out the table from startIndex, optionally snaps the scroll view back, and re-measures
	/// the content including inactive rows. The first call with a panel records the default clip
	/// range. With updateEvacuation, an active object has its next scheduled check forced. An
	/// inactive one runs no loop methods, so the check runs here at once.
	/// </summary>
	public void Reposition(bool updateEvacuation = true, bool isResetScrollView = true, int startIndex = 0)
	{
		this.UpdateNoItemActive();
		this.itemContainerTable.Reposition(startIndex);
		if (this.scrollView != null && isResetScrollView)
		{
			this.scrollView.ResetPosition();
		}
		this.itemContainerTableBounds = NGUIMath.CalculateRelativeWidgetBounds(this.itemContainerTable.transform, !this.itemContainerTable.hideInactive);
		if (!this.didInitPanel && this.panel != null)
		{
			this.defaultPanelClippingRange = this.panel.clipRange;
			this.didInitPanel = true;
		}
		if (updateEvacuation)
		{
			if (base.gameObject.activeInHierarchy)
			{
				this.isDirty = true;
			}
			else
			{
				this.CheckItemState(true);
			}
		}
	}

	/// <summary>
	/// Does less than Reposition: no empty-state update, no start index, no row re-check. It calls
	/// the scroll view without a null check.
	/// </summary>
	public void RepositionCustom(bool isTableReposition, bool isResetScrollView)
	{
		if (isTableReposition)
		{
			this.table.Reposition();
		}
		if (isResetScrollView)
		{
			this.scrollView.ResetPosition();
		}
		this.itemContainerTableBounds = NGUIMath.CalculateRelativeWidgetBounds(this.itemContainerTable.transform, !this.itemContainerTable.hideInactive);
	}

	/// <summary>
	/// Raised by the table after each layout: it re-tests every row at once, then notifies
	/// listeners.
	/// </summary>
	protected virtual void OnReposition()
	{
		this.SetItemState();
		if (this.onTableRepositioned != null)
		{
			this.onTableRepositioned();
		}
	}

	/// <summary>
	/// Numbers all rows by raw position, so spacers take indexes too. Names come from the current
	/// row prefab, which SetListItemPrefab may change.
	/// </summary>
	public virtual void Rename()
	{
		if (this.listItems == null)
		{
			return;
		}
		for (int i = 0; i < this.listItems.Count; i++)
		{
			ListItemBase listItemBase = this.listItems[i];
			if (listItemBase.isSpacer)
			{
				listItemBase.name = this.listItemPrefab.name + i.ToString("00000000") + "_spacer";
			}
			else
			{
				listItemBase.name = this.listItemPrefab.name + i.ToString("00000000");
			}
		}
	}

	/// <summary>
	/// The empty-state object shows only while there are no regular rows; spacers alone count as
	/// empty.
	/// </summary>
	protected virtual void UpdateNoItemActive()
	{
		if (this.noItemRoot != null && !this._isBeingDestroy)
		{
			this.noItemRoot.SetActive(this.CountWithoutSpacer <= 0);
		}
	}

	public GameObject NoItemRoot { get { return this.noItemRoot; } }

	/// <summary>
	/// Sets the empty-state object directly; the next UpdateNoItemActive call may override this.
	/// </summary>
	public void NoItemRootSetActive(bool value)
	{
		if (this.noItemRoot != null)
		{
			this.noItemRoot.SetActive(value);
		}
	}

	/// <summary>
	/// Sets the slide direction first, which decides the ordering used in CoStartSlide.
	/// </summary>
	public virtual Coroutine StartSlide(SlideObject.SlideDirection slideDirection, int maxItemSlide = 10, bool waitForScaleChanged = false)
	{
		SlideObject.Ready(slideDirection);
		return this.StartSlide(maxItemSlide, waitForScaleChanged);
	}

	public virtual Coroutine StartSlide(int maxItemSlide = 10, bool waitForScaleChanged = false)
	{
		return base.StartCoroutine(this.CoStartSlide(maxItemSlide, waitForScaleChanged));
	}

	/// <summary>
	/// Finishes any running row animations first, then waits one frame when the table is enabled.
	/// With waitForScaleChanged, rows are moved off to x -5000 and three end-of-frame waits pass
	/// before layout. Each active row gets a slide index that sets its order; inactive rows get no
	/// slide but still use up an index. With no active rows, onSlideComplete is raised here.
	/// </summary>
	public IEnumerator CoStartSlide(int maxItemSlide = 10, bool waitForScaleChanged = false)
	{
		foreach (ListItemBase item in this.listItems)
		{
			item.Complete();
		}
		if (this.itemContainerTable.enabled)
		{
			yield return 0;
		}
		if (waitForScaleChanged)
		{
			foreach (ListItemBase offscreenItem in this.listItems)
			{
				offscreenItem.transform.localPosition = new Vector3(-5000f, 0f, 0f);
			}
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
		}
		this.Reposition(false, true, 0);
		SlideObject.Ready();
		this._numItemSlide = 0;
		this._numItemSlideCompleted = 0;
		int tableColumn = this.table.columns;
		// In a grid sliding right, indexes run backwards within each row. With 3 columns, row 0
		// gets 2, 1, 0: at index 0 the 6 added and the decrement give 5, so row 1 gets 5, 4, 3.
		if (tableColumn > 1 && SlideObject.slideDirection == SlideObject.SlideDirection.Right)
		{
			int index = tableColumn - 1;
			for (int i = 0; i < this.listItems.Count; i++)
			{
				ListItemBase item = this.listItems[i];
				if (item.gameObject.activeSelf)
				{
					item.InitOriginalPosition();
					item.SetSlide(index, maxItemSlide, new SlideObject.OnComplete(this.OnItemSlideComplete));
					this._numItemSlide++;
				}
				if (index % tableColumn == 0)
				{
					index += tableColumn * 2;
				}
				index--;
			}
		}
		else
		{
			for (int i = 0; i < this.listItems.Count; i++)
			{
				ListItemBase item = this.listItems[i];
				if (item.gameObject.activeSelf)
				{
					item.InitOriginalPosition();
					item.SetSlide(i, maxItemSlide, new SlideObject.OnComplete(this.OnItemSlideComplete));
					this._numItemSlide++;
				}
			}
		}
		if (this._numItemSlide == 0 && this.onSlideComplete != null)
		{
			this.onSlideComplete();
		}
		this.isDirty = true;
	}

	/// <summary>
	/// Gives active rows consecutive slide indexes with no gaps. It does no layout and does not
	/// raise onSlideComplete when no row slides.
	/// </summary>
	public IEnumerator CoStartSlideActiveItem(int maxItemSlide = 10)
	{
		foreach (ListItemBase item in this.listItems)
		{
			item.Complete();
		}
		if (this.itemContainerTable.enabled)
		{
			yield return 0;
		}
		SlideObject.Ready();
		this._numItemSlide = 0;
		this._numItemSlideCompleted = 0;
		int index = 0;
		for (int i = 0; i < this.listItems.Count; i++)
		{
			ListItemBase item = this.listItems[i];
			if (item.gameObject.activeSelf)
			{
				item.InitOriginalPosition();
				item.SetSlide(index, maxItemSlide, new SlideObject.OnComplete(this.OnItemSlideComplete));
				this._numItemSlide++;
				index++;
			}
		}
	}

	/// <summary>
	/// Counts finished slides. The first one raises onFirstItemSlideComplete, and reaching the
	/// number started raises onSlideComplete, so a new slide run must reset both counters first, as
	/// the slide coroutines do.
	/// </summary>
	protected void OnItemSlideComplete()
	{
		this._numItemSlideCompleted++;
		if (this._numItemSlideCompleted == 1 && this.onFirstItemSlideComplete != null)
		{
			this.onFirstItemSlideComplete();
		}
		if (this._numItemSlideCompleted == this._numItemSlide && this.onSlideComplete != null)
		{
			this.onSlideComplete();
		}
	}

	/// <summary>
	/// Returns (horizontal, vertical), each clamped to 0..1. Scroll bar values are used when bars
	/// exist; otherwise -1 marks a value still missing, and it is derived from how far the clip
	/// center moved from its default. For example, a move of 150 over content 800 high with a 500
	/// high clip gives 150 / 300 = 0.5. Content no larger than the clip gives 0.
	/// </summary>
	public virtual Vector2 GetScrollValues()
	{
		float verticalValue = -1f;
		float horizontalValue = -1f;
		if (this.itemContainerTable != null)
		{
			if (this.scrollView.verticalScrollBar != null)
			{
				verticalValue = this.scrollView.verticalScrollBar.value;
			}
			if (this.scrollView.horizontalScrollBar != null)
			{
				horizontalValue = this.scrollView.horizontalScrollBar.value;
			}
			if (this.panel != null && this.panel.clipping != UIDrawCall.Clipping.None)
			{
				if (verticalValue < 0f)
				{
					float verticalOffset = this.panel.clipRange.y - this.defaultPanelClippingRange.y;
					if (verticalOffset < 0f)
					{
						verticalOffset *= -1f;
					}
					float verticalSpan = this.itemContainerTableBounds.size.y - this.defaultPanelClippingRange.w;
					verticalValue = ((verticalSpan <= 0f) ? 0f : (verticalOffset / verticalSpan));
				}
				if (horizontalValue < 0f)
				{
					float horizontalOffset = this.panel.clipRange.x - this.defaultPanelClippingRange.x;
					if (horizontalOffset < 0f)
					{
						horizontalOffset *= -1f;
					}
					float horizontalSpan = this.itemContainerTableBounds.size.x - this.defaultPanelClippingRange.z;
					horizontalValue = ((horizontalSpan <= 0f) ? 0f : (horizontalOffset / horizontalSpan));
				}
			}
		}
		if (verticalValue > 1f)
		{
			verticalValue = 1f;
		}
		else if (verticalValue < 0f)
		{
			verticalValue = 0f;
		}
		if (horizontalValue > 1f)
		{
			horizontalValue = 1f;
		}
		else if (horizontalValue < 0f)
		{
			horizontalValue = 0f;
		}
		if (verticalValue == horizontalValue)
		{
			if (verticalValue == 0f)
			{
				return Vector2.zero;
			}
			if (verticalValue == 1f)
			{
				return Vector2.one;
			}
		}
		return new Vector2(horizontalValue, verticalValue);
	}

	/// <summary>
	/// With ignoreSpacer the index is raw, spacers included. Otherwise it is the index-th regular
	/// row, or null past the last one.
	/// </summary>
	public virtual ListItemBase GetItemAt(int index, bool ignoreSpacer = true)
	{
		if (this.listItems == null || index >= this.listItems.Count)
		{
			return null;
		}
		if (ignoreSpacer)
		{
			return this.listItems[index];
		}
		int countedIndex = -1;
		for (int i = 0; i < this.listItems.Count; i++)
		{
			if (!this.listItems[i].isSpacer)
			{
				countedIndex++;
				if (countedIndex == index)
				{
					return this.listItems[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Turns the scroll fraction into a content offset and divides it by an even row size. For a
	/// single column of 10 rows, 1000 high with a 400 high clip, a fraction of 0.5 gives 300, and
	/// 300 / 100 gives row 3. Grids combine the floored column with the ceilinged row. An index
	/// past the end yields null.
	/// </summary>
	public virtual ListItemBase GetCurrentScrollHeadItem()
	{
		if (this.listItems.Count == 0)
		{
			return null;
		}
		Vector2 scrollValues = this.GetScrollValues();
		Bounds bounds = this.itemContainerTableBounds;
		Vector2 scrollOffset = new Vector2((bounds.size.x - this.defaultPanelClippingRange.z) * scrollValues.x, (bounds.size.y - this.defaultPanelClippingRange.w) * scrollValues.y);
		int headIndex = -1;
		if (this.itemContainerTable.columns > 1)
		{
			int rowCount = Mathf.CeilToInt((float)this.listItems.Count / (float)this.itemContainerTable.columns);
			int headColumn = Mathf.FloorToInt(scrollOffset.x / (bounds.size.x / (float)this.itemContainerTable.columns));
			int headRow = Mathf.CeilToInt(scrollOffset.y / (bounds.size.y / (float)rowCount));
			headIndex = headRow * this.itemContainerTable.columns + headColumn;
		}
		else
		{
			headIndex = Mathf.FloorToInt(scrollOffset.y / (bounds.size.y / (float)this.listItems.Count));
		}
		if (headIndex < 0 && this.listItems.Count > 0)
		{
			return this.listItems[0];
		}
		if (headIndex < this.listItems.Count)
		{
			return this.listItems[headIndex];
		}
		return null;
	}

	public virtual void ScrollToItem(ListItemBase item)
	{
		if (this.listItems == null)
		{
			return;
		}
		int itemIndex = this.listItems.IndexOf(item);
		this.ScrollToItem(itemIndex);
	}

	/// <summary>
	/// Does the reverse of GetCurrentScrollHeadItem and assumes even row sizes. For a single column
	/// of 10 rows, 1000 high with a 400 high clip, row 3 gives 300 / 600 = 0.5. In a grid with 3
	/// columns, index 4 is column 1 and row 1, so x becomes 2/3. Out-of-range indexes do nothing.
	/// </summary>
	public void ScrollToItem(int itemIndex)
	{
		if (this.listItems == null)
		{
			return;
		}
		if (itemIndex < 0 || itemIndex >= this.listItems.Count)
		{
			return;
		}
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.itemContainerTable.transform);
		Vector2 scrollableSize = new Vector2(bounds.size.x - this.defaultPanelClippingRange.z, bounds.size.y - this.defaultPanelClippingRange.w);
		Vector2 zero = Vector2.zero;
		if (this.itemContainerTable.columns > 1)
		{
			int gridRowCount = Mathf.CeilToInt((float)this.listItems.Count / (float)this.itemContainerTable.columns);
			int targetColumn = itemIndex % this.itemContainerTable.columns;
			int targetRow = itemIndex / this.itemContainerTable.columns;
			float rowHeight = bounds.size.y / (float)gridRowCount;
			zero.x = (float)(targetColumn + 1) / (float)this.itemContainerTable.columns;
			zero.y = rowHeight * (float)targetRow / scrollableSize.y;
		}
		else
		{
			float itemHeight = bounds.size.y / (float)this.listItems.Count;
			zero.y = itemHeight * (float)itemIndex / scrollableSize.y;
		}
		this.SetScrollValue(zero);
	}

	/// <summary>
	/// Clamps both axes to 0..1, moves the scroll view without updating scroll bars, and forces the
	/// next check, since the rows in view change.
	/// </summary>
	public virtual void SetScrollValue(Vector2 scrollValue)
	{
		if (this.scrollView == null)
		{
			return;
		}
		if (scrollValue.x < 0f)
		{
			scrollValue.x = 0f;
		}
		else if (scrollValue.x > 1f)
		{
			scrollValue.x = 1f;
		}
		if (scrollValue.y < 0f)
		{
			scrollValue.y = 0f;
		}
		else if (scrollValue.y > 1f)
		{
			scrollValue.y = 1f;
		}
		this.scrollView.SetDragAmount(scrollValue.x, scrollValue.y, false);
		this.isDirty = true;
	}

	public UIScrollView GetScrollView()
	{
		return this.scrollView;
	}

	/// <summary>
	/// Runs the row's pre-destroy hook, then parks the row when a cache container exists and
	/// destroys it otherwise.
	/// </summary>
	private void DestroyListItem(ListItemBase listItem)
	{
		if (listItem == null || listItem.gameObject == null)
		{
			return;
		}
		listItem.OnPreDestroyListItem();
		if (this.useCache)
		{
			this.AddListItemToCache(listItem);
		}
		else
		{
			UnityEngine.Object.Destroy(listItem.gameObject);
		}
	}

	/// <summary>
	/// Parks the row under the cache container, one row height below the container's origin.
	/// </summary>
	private void AddListItemToCache(ListItemBase listItem)
	{
		listItem.transform.parent = this.cachedListItemContainer;
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(listItem.transform);
		listItem.transform.localPosition = Vector3.down * bounds.size.y;
		this._cachedListItems.Add(listItem);
	}

	/// <summary>
	/// Reuses only a parked row of exactly type T, not a subclass, that is still under the cache
	/// container. Otherwise a new row is made from the row prefab. Either way the row ends up under
	/// the table.
	/// </summary>
	private T GetListItemObjectFromCache<T>() where T : ListItemBase
	{
		Type type = typeof(T);
		T t = this._cachedListItems.Find((ListItemBase m) => m.transform.parent == this.cachedListItemContainer && m.GetType() == type) as T;
		if (t == null)
		{
			t = this.GenerateListItemObject<T>(false);
		}
		else
		{
			this._cachedListItems.Remove(t);
		}
		t.transform.parent = this.itemContainerTable.transform;
		return t;
	}

	/// <summary>
	/// Instantiates the row prefab under the table; with isCache the new row goes straight to the
	/// cache instead.
	/// </summary>
	private T GenerateListItemObject<T>(bool isCache = false) where T : ListItemBase
	{
		GameObject gameObject = NGUITools.AddChild(this.itemContainerTable.gameObject, this.listItemPrefab.gameObject);
		T newItem = gameObject.GetComponent<T>();
		if (isCache)
		{
			this.AddListItemToCache(newItem);
		}
		return newItem;
	}

	/// <summary>
	/// Same as the private overload, but with a caller-chosen prefab.
	/// </summary>
	public T GenerateListItemObject<T>(T itemPrefab, bool isCache = false) where T : ListItemBase
	{
		GameObject gameObject = NGUITools.AddChild(this.itemContainerTable.gameObject, itemPrefab.gameObject);
		T generatedItem = gameObject.GetComponent<T>();
		if (isCache)
		{
			this.AddListItemToCache(generatedItem);
		}
		return generatedItem;
	}

	private T GetListItemObject<T>() where T : ListItemBase
	{
		if (this.useCache)
		{
			return this.GetListItemObjectFromCache<T>();
		}
		return this.GenerateListItemObject<T>(false);
	}

	/// <summary>
	/// True when the current content is taller than the default clip height.
	/// </summary>
	public bool IsOverPanel()
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.itemContainerTable.transform);
		return bounds.size.y > this.defaultPanelClippingRange.w;
	}

	/// <summary>
	/// Changes the prefab for rows made later and the base name used by Rename; existing rows stay
	/// as they are.
	/// </summary>
	public void SetListItemPrefab(ListItemBase item)
	{
		this.listItemPrefab = item;
	}
}
