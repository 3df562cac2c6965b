// Stand-in for NGUI (outside code that can't be had here): a widget keeps its colour, depth, size and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	protected bool mChanged = true;

	public bool autoResizeBoxCollider = false;

	Material mMaterial;

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; mChanged = true; } }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; mChanged = true; } }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { if (mWidth != value) { mWidth = value; mChanged = true; } }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { if (mHeight != value) { mHeight = value; mChanged = true; } }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { if (mPivot != value) { mPivot = value; mChanged = true; } }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public Transform cachedTransform { get { return transform; } }

	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	// Nothing is drawn, so a widget never sits in a draw call.
	public UIDrawCall drawCall { get { return null; } }

	public virtual Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	// The fraction of the size that lies left of and below the widget's origin.
	internal Vector2 pivotOffset
	{
		get
		{
			float x = (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) ? 0f
				: (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) ? 1f : 0.5f;
			float y = (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) ? 0f
				: (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) ? 1f : 0.5f;
			return new Vector2(x, y);
		}
	}

	// The widget's rectangle in its own space: left, bottom, right, top.
	public virtual Vector4 drawingDimensions
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * width;
			float y0 = -po.y * height;
			return new Vector4(x0, y0, x0 + width, y0 + height);
		}
	}

	public virtual void MarkAsChanged()
	{
		mChanged = true;
	}

	public virtual void MakePixelPerfect()
	{
	}

	protected virtual void Awake()
	{
	}

	public virtual void Update()
	{
		mChanged = false;
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}
}
