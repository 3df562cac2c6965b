/*
 * Extends the loading-state switcher with direct access to a UISprite's atlas and its
 * pixel-perfect resize.
 */
using Beltelio;

using UnityEngine;

public class LoadSpriteActiveSwitcher : LoadActiveSwitcher
{
	[SerializeField]
	private UISprite _sprite;

	public UIAtlas atlas
	{
		get { return _sprite.atlas; }
		set { _sprite.atlas = value; }
	}

	public void MakePixelPerfect()
	{
		_sprite.MakePixelPerfect();
	}
}
