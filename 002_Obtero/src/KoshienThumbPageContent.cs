/*
 * A page content that downloads a newspaper thumbnail by name and shows a placeholder sprite until
 * it arrives. CoSet shows the loading sprite, hides the texture and asks a TextureAsSprite on the
 * texture's object to fetch the image from the configured image URL. OnComplete then shows the
 * empty sprite when nothing loaded, or otherwise reveals the texture at a fixed size. isLoaded
 * reports whether the texture is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;

public class KoshienThumbPageContent :  PageContent
{
    public delegate void OnClickDelegate();

    public class Param
    {
        public string thumbName;
        public OnClickDelegate onClick;

        public Param (string thumbName, OnClickDelegate onClick)
        {
            this.thumbName = thumbName;
            this.onClick = onClick;
        }
    }

    [SerializeField]
	private string _loadingSpriteName;
	[SerializeField]
	private string _emptySpriteName;
	[SerializeField]
	private UITexture _texture;
	[SerializeField]
	private UISprite _dummySprite;

    private Param _param;

	private TextureAsSprite _textureAsSprite;

	private Vector2 _fixSize = new Vector2 (168, 152);

	/// <summary>
	/// The texture is enabled only in OnComplete's success branch, so this stays false after a
	/// failed load.
	/// </summary>
	public bool isLoaded { get { return _texture.enabled; } }

	#region implemented abstract members of PageContent
	protected override IEnumerator CoSet ()
	{
		_param = (Param)pageParam;

		_dummySprite.spriteName = _loadingSpriteName;
		_dummySprite.MakePixelPerfect ();
		_dummySprite.gameObject.SetActive (true);

		_texture.mainTexture = null;

		string imageName = _param.thumbName;

		// ロードはじまってます
		_texture.enabled = false;

		// The component is added once and reused for later CoSet calls.
		if(_textureAsSprite == null){
			_textureAsSprite = _texture.gameObject.AddComponent<TextureAsSprite>();
		}

		_textureAsSprite.Show (Obtero.Config.IMAGE_URL + imageName, OnComplete);

		yield return base.CoSet ();
	}

    private void OnComplete()
	{
		if (_textureAsSprite.mainTexture == null) {
			_dummySprite.spriteName = _emptySpriteName;
			_dummySprite.MakePixelPerfect ();
			_dummySprite.gameObject.SetActive (true);
		} else {
			_dummySprite.gameObject.SetActive (false);
			_texture.enabled = true;

			// Every thumbnail is drawn at 168 by 152, whatever its source size.
			_textureAsSprite.width = (int)_fixSize.x;
			_textureAsSprite.height = (int)_fixSize.y;
		}
	}
	#endregion

	private void OnClick()
	{
		if (_param != null && _param.onClick != null) {
			_param.onClick ();
		}
	}
}
