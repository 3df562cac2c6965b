// Stand-in for NGUI (outside code that can't be had here): a panel keeps its alpha, depth and clipping rectangle and answers what lies inside it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	int mDepth = 0;
	UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	// Centre x, y and size z, w in the panel's own space.
	Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	Vector2 mClipSoftness = new Vector2(4f, 4f);

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	public Transform cachedTransform { get { return transform; } }

	public Matrix4x4 worldToLocal { get { return transform.worldToLocalMatrix; } }

	// Whether a world position falls inside the clipping rectangle; an unclipped panel shows everything.
	public bool IsVisible(Vector3 worldPos)
	{
		if (mClipping == UIDrawCall.Clipping.None) return true;
		Vector3 pos = worldToLocal.MultiplyPoint3x4(worldPos);
		float halfW = mClipRange.z * 0.5f;
		float halfH = mClipRange.w * 0.5f;
		return pos.x >= mClipRange.x - halfW && pos.x <= mClipRange.x + halfW
			&& pos.y >= mClipRange.y - halfH && pos.y <= mClipRange.y + halfH;
	}

	// Nothing is drawn, so there is no geometry to rebuild.
	public void Refresh()
	{
	}

	public void SetDirty()
	{
	}
}
