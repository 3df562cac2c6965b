// Stand-in for NGUI (outside code that can't be had here): moves its content against its panel's clipping rectangle and keeps its scroll bars in step.
using UnityEngine;

// As NGUI's, it needs a panel on its object.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnDragFinished();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public bool disableDragIfFits = false;
	public bool smoothDragStart = true;
	public bool iOSDragEmulation = true;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	// Nothing drags the content here, so it never carries momentum.
	public Vector3 currentMomentum { get { return Vector3.zero; } }

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// As NGUI's, a scroll view's panel clips: one set to none is made to constrain its content without clipping it. Its region, which
	// no scene file sized here, holds all that the unclipped panel showed: every row, laid from the panel's origin right and down.
	void Awake()
	{
		UIPanel p = panel;
		if (p == null || p.clipping != UIDrawCall.Clipping.None) return;
		p.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
		p.clipRange = new Vector4(50000f, -50000f, 100000f, 100000f);
	}

	// The widgets under the scroll view, in its own space.
	Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }

	bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

	public bool shouldMoveVertically
	{
		get
		{
			UIPanel p = panel;
			return canMoveVertically && p != null && bounds.size.y > p.clipRange.w;
		}
	}

	// Shifts the content by a local offset while the clipping rectangle stays where it was.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 clip = p.clipRange;
			clip.x -= relative.x;
			clip.y -= relative.y;
			p.clipRange = clip;
		}
		UpdateScrollbars(false);
	}

	// Scrolls to a fraction of the scrollable range: 0 is the left / top end, 1 the right / bottom end.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = bounds;
		Vector4 clip = p.clipRange;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally)
		{
			float cx = (b.min.x + hx) + ((b.max.x - hx) - (b.min.x + hx)) * x;
			offset.x = clip.x - cx;
		}
		if (canMoveVertically)
		{
			float cy = (b.max.y - hy) + ((b.min.y + hy) - (b.max.y - hy)) * y;
			offset.y = clip.y - cy;
		}
		MoveRelative(offset);
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
		UpdateScrollbars(false);
	}

	public bool RestrictWithinBounds(bool instant)
	{
		return RestrictWithinBounds(instant, true, true);
	}

	// Moves the content back so that it covers the clipping rectangle (or, when smaller, lies inside it); true when it moved.
	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		UIPanel p = panel;
		if (p == null) return false;
		Bounds b = bounds;
		Vector4 clip = p.clipRange;
		Vector3 offset = Vector3.zero;
		if (horizontal && canMoveHorizontally)
		{
			offset.x = ConstrainOffset(b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f);
		}
		if (vertical && canMoveVertically)
		{
			offset.y = ConstrainOffset(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f);
		}
		if (offset.sqrMagnitude > 0.1f)
		{
			MoveRelative(offset);
			return true;
		}
		return false;
	}

	static float ConstrainOffset(float min, float max, float areaMin, float areaMax)
	{
		if (max - min > areaMax - areaMin)
		{
			if (min > areaMin) return areaMin - min;
			if (max < areaMax) return areaMax - max;
		}
		else
		{
			if (min < areaMin) return areaMin - min;
			if (max > areaMax) return areaMax - max;
		}
		return 0f;
	}

	// Sets the bars' size and value from where the content lies against the clipping rectangle.
	public void UpdateScrollbars(bool recalculateBounds)
	{
		UIPanel p = panel;
		if (p == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		Bounds b = bounds;
		Vector4 clip = p.clipRange;
		if (horizontalScrollBar != null)
		{
			UpdateBar(horizontalScrollBar, b.size.x, clip.z, (clip.x - clip.z * 0.5f) - b.min.x);
		}
		if (verticalScrollBar != null)
		{
			UpdateBar(verticalScrollBar, b.size.y, clip.w, b.max.y - (clip.y + clip.w * 0.5f));
		}
	}

	static void UpdateBar(UIScrollBar bar, float contentSize, float viewSize, float scrolled)
	{
		if (contentSize > viewSize && contentSize > 0f)
		{
			bar.barSize = viewSize / contentSize;
			bar.value = Mathf.Clamp01(scrolled / (contentSize - viewSize));
		}
		else
		{
			bar.barSize = 1f;
			bar.value = 0f;
		}
	}

	bool mDragged;

	// As NGUI's, a drag moves the content with the touch along the axes it may move on (the player's drag reaches the view's own object).
	void OnDrag(Vector2 delta)
	{
		mDragged = true;
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}

	// The release after a drag puts the content back within the panel and reports the drag's end: NGUI reports it at the release and again
	// when the content stops; nothing carries momentum here, so both come at once.
	void OnPress(bool pressed)
	{
		if (pressed || !mDragged) return;
		mDragged = false;
		if (restrictWithinPanel) RestrictWithinBounds(true);
		UpdateScrollbars(false);
		for (int i = 0; i < 2 && onDragFinished != null; i++) onDragFinished();
	}

	// Stops a spring that is pulling the content.
	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}
}
