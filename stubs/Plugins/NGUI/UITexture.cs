// Stand-in for NGUI (outside code that can't be had here): a texture widget keeps its texture, material and UV rectangle.
using UnityEngine;

public class UITexture : UIWidget
{
	Texture mTexture;
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture; }
		set { if (mTexture != value) { mTexture = value; mChanged = true; } }
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; mChanged = true; }
	}

	// Takes the texture's own size.
	public override void MakePixelPerfect()
	{
		if (mTexture == null) return;
		width = mTexture.width;
		height = mTexture.height;
	}
}
