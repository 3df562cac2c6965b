/*
 * Shows a texture from a named asset bundle on the attached UITexture. After a successful load it
 * resizes the texture pixel-perfect, but only when _makePixelPerfect is set and both the component
 * and the texture still exist and are enabled.
 */
using Beltelio;

using Obtero.Assets;


using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class AssetBundleTexture : Beltelio.Scene.BaseScript
{
	[SerializeField]
	private UITexture _uiTexture;

	[SerializeField]
	private string _assetBundleName;

	[SerializeField]
	private string _textureName;

	[SerializeField]
	private bool _makePixelPerfect;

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
		if (_uiTexture == null || string.IsNullOrEmpty(_assetBundleName) ||
			string.IsNullOrEmpty(_textureName))
		{
			Debug.LogError("invalid fields");

			return;
		}

		_uiTexture.Show(_assetBundleName, _textureName)
			.OnCompleted(op => {
				if (op.Success && this != null && _makePixelPerfect && _uiTexture != null && _uiTexture.enabled)
				{
					_uiTexture.MakePixelPerfect();
				}
			});
	}

	void OnValidate()
	{
		// In the editor, fills in the reference from the UITexture that RequireComponent puts on
		// the same object.
		if (_uiTexture == null)
		{
			_uiTexture = GetComponent<UITexture>();
		}
	}
}
