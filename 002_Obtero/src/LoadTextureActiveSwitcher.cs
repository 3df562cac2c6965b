/*
 * Extends the loading-state switcher with a texture shown through a TextureAsSprite component,
 * which is added to the UITexture's object the first time mainTexture is set.
 */
using Beltelio;

using UnityEngine;

public class LoadTextureActiveSwitcher : LoadActiveSwitcher
{
	[SerializeField]
	private UITexture _texture;

	private TextureAsSprite _textureAsSprite;

	public Texture mainTexture
	{
		get
		{
			return _textureAsSprite != null ? _textureAsSprite.mainTexture : null;
		}
		set
		{
			if (_textureAsSprite == null)
			{
				_textureAsSprite = _texture.gameObject.AddComponent<TextureAsSprite>();
			}

			_textureAsSprite.mainTexture = value;
			// Each set copies depth, width and height from the UITexture so that the added sprite
			// matches it.
			_textureAsSprite.sprite.depth = _texture.depth;
			_textureAsSprite.sprite.width = _texture.width;
			_textureAsSprite.sprite.height = _texture.height;
		}
	}

	public void MakePixelPerfect()
	{
		if (_textureAsSprite != null)
		{
			_textureAsSprite.MakePixelPerfect();
		}
	}
}
