// Stand-in for NGUI (outside code that can't be had here): a widget showing a Unity sprite keeps the sprite and shader.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	Sprite mSprite;
	Shader mShader;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { if (mSprite != value) { mSprite = value; mChanged = true; } }
	}

	public Shader shader
	{
		get { return mShader; }
		set { if (mShader != value) { mShader = value; mChanged = true; } }
	}

	// Takes the sprite's own size.
	public override void MakePixelPerfect()
	{
		if (mSprite == null) return;
		Vector3 size = mSprite.bounds.size;
		width = Mathf.RoundToInt(size.x * mSprite.pixelsPerUnit);
		height = Mathf.RoundToInt(size.y * mSprite.pixelsPerUnit);
	}
}
