// Stand-in for NGUI (outside code that can't be had here): a sprite widget keeps its atlas, sprite name and fill.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum FillDirection
	{
		Horizontal,
		Vertical,
		Radial90,
		Radial180,
		Radial360,
	}

	UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	float mFillAmount = 1f;

	public FillDirection fillDirection = FillDirection.Radial360;

	// Missing art: a sprite whose prefab named an atlas that isn't here has a blank one, holding one blank frame.
	public UIAtlas atlas
	{
		get { return mAtlas != null ? mAtlas : BlankAtlas(); }
		set { if (mAtlas != value) { mAtlas = value; mChanged = true; } }
	}

	static UIAtlas BlankAtlas()
	{
		UIAtlas blank = Resources.Load<UIAtlas>("UIAtlas");
		if (blank.spriteList.Count == 0) blank.spriteList.Add(new UISpriteData { name = "" });
		return blank;
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { if (mSpriteName != value) { mSpriteName = value; mChanged = true; } }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mFillAmount != val) { mFillAmount = val; mChanged = true; }
		}
	}

	public Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }

	// Missing art: a sprite the atlas doesn't hold (or no atlas) is a blank one of that name.
	public UISpriteData GetAtlasSprite()
	{
		return (mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null) ?? new UISpriteData { name = mSpriteName };
	}

	// Takes the size the sprite has in its atlas, padding included.
	public override void MakePixelPerfect()
	{
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp == null) return;
		width = sp.width + sp.paddingLeft + sp.paddingRight;
		height = sp.height + sp.paddingTop + sp.paddingBottom;
	}

	public void MarkAsChangedLite()
	{
		mChanged = true;
	}
}
