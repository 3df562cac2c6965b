/*
 * Shows one world's image over a loading placeholder. Setup assigns stacked depths from an offset,
 * and SetWorldImage resets to the loading sprite and starts a WWW download from Config.IMAGE_URL
 * plus the world's image name. Load then swaps in the texture or a failure sprite. Select shows
 * the object only for the matching world and, if no load has finished yet, loads again behind a
 * clear input shield.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Obtero.Models.Data;

public class RegisterWorldImage : BaseScript {
	public delegate void OnLoadComplete();

	[SerializeField] UISprite _dummySprite;
	[SerializeField] UISprite _dummyText;
	[SerializeField] UITexture _texture;

	WorldData _world;
	bool _isLoadedImage;
	int _imageDepth = 1;

	/// <summary>
	/// With an offset of 6, the placeholder sprite gets depth 10, its text 9, and the texture 8
	/// once it has loaded.
	/// </summary>
	public void Setup(WorldData world, int depthOffset) {
		_world = world;
		_dummySprite.depth = depthOffset + 4;
		_dummyText.depth = depthOffset + 3;
		_imageDepth = depthOffset + 2;
	}

	public void Select(WorldData world) {
		bool isSelected = world != null && world.id == _world.id;
		gameObject.SetActive(isSelected);
		if(isSelected && !_isLoadedImage) {
			Singleton<ShieldManager>.Instance.DisplayClearShield(null);
			SetWorldImage(() => {
				Singleton<ShieldManager>.Instance.HideClearShield(null);
			});
		}
	}

	public void SetWorldImage(OnLoadComplete callback) {
		_dummyText.spriteName = "txt_loading";
		_dummyText.MakePixelPerfect();
		_dummySprite.gameObject.SetActive(true);
		_texture.mainTexture = null;
		_texture.enabled = false;
		ImageLoad(Config.IMAGE_URL + _world.imageName, callback);
	}

	Coroutine ImageLoad(string url, OnLoadComplete callback) {
		return StartCoroutine(Load(url, callback));
	}

	IEnumerator Load(string url, OnLoadComplete callback) {
		WWW www = new WWW(url);
		yield return www;

		if(www.error != null) {
			_dummyText.spriteName = "txt_failed";
			_dummyText.MakePixelPerfect();
			_dummySprite.gameObject.SetActive(true);
		}
		else {
			_texture.enabled = true;
			_dummySprite.gameObject.SetActive(false);
			_texture.mainTexture = www.texture;
			_texture.MakePixelPerfect();
			_texture.depth = _imageDepth;
		}

		// Set after both success and failure, and the callback runs on both, so callers waiting on
		// it are told either way.
		_isLoadedImage = true;
		if(callback != null) {
			callback();
		}
	}
}
