/*
 * Displays one newspaper entry: a title, plus an image loaded from the image base URL joined with
 * the item's image path. SetUp shows a loading sprite, clears the texture and adds a
 * TextureAsSprite only once per item object, so a reused item starts each set-up from the loading
 * state. When loading completes, a null texture shows the empty sprite. Otherwise the placeholder
 * is hidden and the loaded sprite takes the texture's depth.
 */
using UnityEngine;
using System;
using Obtero;

public class GameNewspaperListItem : ListItemBase
{
	const string _loadingSpriteName = "img_loading";
	const string _emptySpriteName = "img_empty";

	[SerializeField]
	UILabel _titleLabel;

	[SerializeField]
	UITexture _imageTexture;

	[SerializeField]
	UISprite _dummySprite;

	TextureAsSprite _textureAsSprite;

	public class Param : ListItemParam
	{
		public string title;
		public string imagePath;
		public Param(string title, string imagePath, object val, Action<object> onSelect) : base(val, onSelect)
		{
			this.title = title;
			this.imagePath = imagePath;
		}
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		Param param = (Param)listItemParam;
		_titleLabel.text = param.title;

		_dummySprite.spriteName = _loadingSpriteName;
		_dummySprite.MakePixelPerfect();
        _dummySprite.gameObject.SetActive(true);

		// TextureをReloadするとなぜかサイズが小さくなるので再設定しておく
		_imageTexture.mainTexture = null;
		_imageTexture.enabled = false;
		if (_textureAsSprite == null) {
			_textureAsSprite = _imageTexture.gameObject.AddComponent<TextureAsSprite>();
		}

		_textureAsSprite.Show(Config.IMAGE_URL + param.imagePath, OnShowComplete);
	}

	void OnShowComplete() {
		if(_textureAsSprite.mainTexture == null) {
			// 表示するのが事実上不可能なのでエンプティ表示(来ないはずだけど念の為に・・・)
			_dummySprite.spriteName = _emptySpriteName;
            _dummySprite.MakePixelPerfect();
			_dummySprite.gameObject.SetActive(true);
			return;
		}

		_dummySprite.gameObject.SetActive(false);

        _textureAsSprite.sprite.depth = _imageTexture.depth;
        _textureAsSprite.MakePixelPerfect();
	}
}
