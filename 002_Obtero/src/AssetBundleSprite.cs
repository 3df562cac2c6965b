/*
 * Shows a sprite from an atlas in a named asset bundle on the attached UISprite, and can resize it
 * pixel-perfect after a successful load. Init calls Show when _showAuto is set. The
 * UpdateSpriteName overloads apply a new sprite name at once and reload only when the bundle or
 * atlas changes.
 */
using Beltelio;

using Obtero.Assets;


using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class AssetBundleSprite : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private UISprite _uiSprite;

	[SerializeField]
	private string _assetBundleName;

	[SerializeField]
	private string _atlasName;

	[SerializeField]
	private string _spriteName;

	[SerializeField]
	private bool _makePixelPerfect;

	[SerializeField]
	private bool _showAuto = true;

	public bool showAuto
	{
		set { _showAuto = value; }
	}

	public override void Init()
	{
		base.Init();

		if (_showAuto)
		{
			Show();
		}
	}

	public void Show()
	{
		if (_uiSprite == null || string.IsNullOrEmpty(_assetBundleName) ||
			string.IsNullOrEmpty(_atlasName) || string.IsNullOrEmpty(_spriteName))
		{
			Debug.LogError("invalid fields");

			return;
		}

		_uiSprite.Show(_assetBundleName, _atlasName, _spriteName)
			.OnCompleted(op => {
				if (op.Success && this != null && _makePixelPerfect && _uiSprite != null && _uiSprite.enabled)
				{
					_uiSprite.MakePixelPerfect();
				}
			});
	}

	public void UpdateSpriteName(string spriteName)
	{
		UpdateSpriteName(_assetBundleName, _atlasName, spriteName);
	}

	public void UpdateSpriteName(string assetBundleName, string spriteName)
	{
		// The bundle name is passed as the atlas name too, so this overload fits only a bundle
		// whose atlas has the same name.
		UpdateSpriteName(assetBundleName, assetBundleName, spriteName);
	}

	public void UpdateSpriteName(string assetBundleName, string atlasName, string spriteName)
	{
		_spriteName  = spriteName;

		// The new sprite name goes onto the current atlas right away, so switching sprites within
		// the same atlas needs no load.
		if (this != null && _uiSprite != null && _uiSprite.enabled)
		{
			_uiSprite.spriteName = _spriteName;
			if (_makePixelPerfect)
			{
				_uiSprite.MakePixelPerfect();
			}
		}

		if (_assetBundleName != assetBundleName || _atlasName != atlasName)
		{
			_assetBundleName = assetBundleName;
			_atlasName = atlasName;

			Show();

			_showAuto	= true;
		}
	}

	public	void	ClearSpriteInformation()
	{
		_uiSprite.spriteName	= string.Empty;
		_uiSprite.atlas			= null;

		// With the names emptied, any later Show logs an error and returns until new names are
		// set.
		_spriteName			= string.Empty;
		_assetBundleName	= string.Empty;
		_atlasName			= string.Empty;
	}

	void OnValidate()
	{
		if (_uiSprite == null)
		{
			_uiSprite = GetComponent<UISprite>();
		}
	}
}
