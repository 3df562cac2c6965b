// Stand-in for NGUI (outside code that can't be had here): a bitmap font keeps its material, glyph table and pixel size.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	Material mMaterial;
	BMFont mFont = new BMFont();
	float mPixelSize = 1f;

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	public BMFont bmFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public float pixelSize
	{
		get { return mPixelSize; }
		set { mPixelSize = value; }
	}
}
