// Stand-in for NGUI (outside code that can't be had here): an atlas keeps its material and its list of sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	// The atlas prefab's material is art the tree lacks: a blank one stands in, as for other missing art.
	Material mMaterial = new Material((Shader)null);
	List<UISpriteData> mSprites = new List<UISpriteData>();
	UIAtlas mReplacement;

	public Material spriteMaterial
	{
		get { return mReplacement != null ? mReplacement.spriteMaterial : mMaterial; }
		set
		{
			if (mReplacement != null) mReplacement.spriteMaterial = value;
			else mMaterial = value;
		}
	}

	public List<UISpriteData> spriteList
	{
		get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
		set
		{
			if (mReplacement != null) mReplacement.spriteList = value;
			else mSprites = value ?? new List<UISpriteData>();
		}
	}

	// An atlas that stands for another hands every request on to it.
	public UIAtlas replacement
	{
		get { return mReplacement; }
		set
		{
			UIAtlas rep = value;
			if (rep == this) rep = null;
			mReplacement = rep;
		}
	}

	public Texture texture
	{
		get
		{
			Material mat = spriteMaterial;
			return mat != null ? mat.mainTexture : null;
		}
	}

	public UISpriteData GetSprite(string name)
	{
		if (mReplacement != null) return mReplacement.GetSprite(name);
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var sprite in mSprites)
			if (sprite != null && sprite.name == name) return sprite;
		return null;
	}

	// Sprites are not drawn, so there is nothing to rebuild.
	public void MarkAsChanged()
	{
	}
}
