/*
 * Loads a Sprite from a named asset bundle through the context from GetContext and assigns it to
 * the attached SpriteRenderer when loading ends. Init shows it automatically when _showAuto is
 * set, and UpdateSpriteName reloads only when the bundle or sprite name changes.
 */
using Beltelio;
using Beltelio.Scene;

using Obtero.Assets;


using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AssetBundle2DSprite : BaseScript
{
	[SerializeField]
	private SpriteRenderer _spriteRenderer;

	[SerializeField]
	private string _assetBundleName;

	[SerializeField]
	private string _spriteName;

	[SerializeField]
	private bool _showAuto = true;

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
		if (_spriteRenderer == null || string.IsNullOrEmpty(_assetBundleName) ||
			string.IsNullOrEmpty(_spriteName))
		{
			Debug.LogError("invalid fields");

			return;
		}

		this.GetContext().BeginLoad<Sprite>(_assetBundleName, _spriteName)
			.ContinueWith(op => {
				// Unity's null check on this and the renderer skips the assignment if either has
				// been destroyed by the time loading ends; a disabled renderer also keeps its
				// previous sprite.
				if (op.Result != null && this != null && _spriteRenderer != null && _spriteRenderer.enabled)
				{
					_spriteRenderer.sprite = op.Result;
				}
			});
	}

	public void UpdateSpriteName(string spriteName)
	{
		UpdateSpriteName(_assetBundleName, spriteName);
	}

	public void UpdateSpriteName(string assetBundleName, string spriteName)
	{
		if (_assetBundleName != assetBundleName || _spriteName != spriteName)
		{
			_assetBundleName = assetBundleName;
			_spriteName  = spriteName;

			Show();

			_showAuto	= true;
		}
	}
}
