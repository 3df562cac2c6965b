/*
 * Previews a character's pictures loaded from disk. Starting the scene opens a pull-down of the
 * subfolders of CharacterPictures. The chosen folder's PNG files are read one by one and packed
 * into a single 4096-pixel atlas texture, which replaces the texture on _characterPictureData's
 * atlas. A fresh CharacterPicture prefab is then built from that data. Other handlers switch the
 * expression, toggle speaking, and show or hide a second picture from _akanePictureData, moving
 * the main picture aside while it is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using Beltelio;
using Beltelio.Scene;

using Obtero;
using static Obtero.Const;

public class CharacterPictureChecker : SceneRoot
{
	[SerializeField] private CharacterPictureData _characterPictureData;
	[SerializeField] private CharacterPictureData _akanePictureData;

    [SerializeField] private GameObject _characterPictureRoot;
	[SerializeField] private GameObject _akanePictureRoot;

    [SerializeField] private UILabel _expressionButtonLabel;
    [SerializeField] private UILabel _speakButtonLabel;
    [SerializeField] private UILabel _akaneShowLabel;

    private CharacterPicture _characterPicture;

    /// <summary>
    /// Tracks whether Speak has been called; it only changes while a picture exists.
    /// </summary>
    private bool _inSpeaking;

	private bool _isShowingAkane;
    private GameObject _akanePicture;

	/// <summary>
	/// Where the main picture sits while the second picture is visible; hiding that picture
	/// restores (0, -400, 0).
	/// </summary>
	private readonly Vector3 CharacterPosWithAkane = new Vector3(-180f, -400f, 0f);

    public override void StartScene()
    {
		base.StartScene();

		_speakButtonLabel.text = "会話開始";
		_expressionButtonLabel.text = "表情変更";

		OnTapCharacterPictureSetting();
    }

	// 表示角色變更相關

	private void OnTapCharacterPictureSetting()
	{
		var directoryPathList = new List<string>();
		var nameList = new List<string>();
		var directoryPath = StandaloneToolSettings.Instance.appRootPath + "CharacterPictures";
		UnityEngine.Debug.LogWarning("directoryPath:" + directoryPath);
		UnityEngine.Debug.LogWarning(Directory.GetDirectories(directoryPath));
		// Each immediate subfolder is one selectable character, listed under its folder name.
		foreach (var childDirectoryPath in Directory.GetDirectories(directoryPath))
		{
			UnityEngine.Debug.LogWarning("Directory: " + childDirectoryPath);
			directoryPathList.Add(childDirectoryPath);
			nameList.Add(Path.GetFileName(childDirectoryPath));
		}

		OpenPullDownListWindow(nameList, (index) => {
			this.StartCoroutine(this.CoCreateCharacterPicture(directoryPathList[index]));
		});
	}

	// 下拉窗口顯示
	private void OpenPullDownListWindow(List<string> items, PullDownListWindow.OnSelected onSelected)
	{
		// Stays -1 unless an item is picked, so closing the window without a choice calls nothing.
		var selectIndex = -1;
		PullDownListWindow.Open(items, (index) => {
			selectIndex = index;
			}, () => {
				this.StartCoroutine(this.CoWaitRemovePullDownListWindow(() => {
					if (0 <= selectIndex)
					{
						onSelected(selectIndex);
					}
				}));
		});
	}

	// 後處理
	private IEnumerator CoWaitRemovePullDownListWindow(System.Action complete)
	{
		// Input is blocked by the clear shield across two end-of-frame waits, then released before
		// the choice is handed on.
		Singleton<ShieldManager>.Instance.DisplayClearShield();

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		Singleton<ShieldManager>.Instance.HideClearShield();

		complete();
	}

	private void OnTapAkane()
	{
		if (!_isShowingAkane)
		{
			// Built once, then only shown or hidden on later toggles.
			if (_akanePicture == null)
			{
                var akanePictureSource = Resources.Load<CharacterPicture>("Prefabs/Talk/CharacterPicture");
				_akanePicture = NGUITools.AddChild(_akanePictureRoot, akanePictureSource.gameObject);
				_akanePicture.GetComponent<CharacterPicture>().UpdateCharacterPictureData(_akanePictureData, CharacterPicture.Size.Large, 0, 0);
			}

			_akaneShowLabel.text = "小茜：顯示";
			_akanePicture.SetActive(true);
			_isShowingAkane = true;

			_characterPictureRoot.transform.localPosition = CharacterPosWithAkane;
		}
		else
		{
			if (_akanePicture != null)
			{
				_akanePicture.SetActive(false);
			}
			_akaneShowLabel.text = "小茜：不顯示";
			_isShowingAkane = false;

			_characterPictureRoot.transform.localPosition = new Vector3(0, -400, 0);
		}
	}

	// CharacterPicture建立
    private IEnumerator CoCreateCharacterPicture(string directoryPath)
    {
		Singleton<ShieldManager>.Instance.DisplayAlphaShield();

		// Speaking is stopped before the old picture is destroyed, so the label and _inSpeaking
		// are reset.
		if (_characterPicture != null)
		{
			ChangeSpeak(false);
			Destroy(_characterPicture.gameObject);
			_characterPicture = null;
		}

		var spriteMaterial = _characterPictureData.atlas.spriteMaterial;
		// The previous atlas texture is detached and destroyed, so repeated loads do not leave old
		// textures in memory.
		if (spriteMaterial.mainTexture != null)
		{
			var currentTexture = spriteMaterial.mainTexture;
			spriteMaterial.mainTexture = null;
			Destroy(currentTexture);
		}

		var wwwList = new List<WWW>();
		var textures = new List<Texture2D>();

		foreach (var fileName in Directory.GetFiles(directoryPath))
		{
		    if (Path.GetExtension(fileName) != ".png")
		    {
		        continue;
		    }

			var www = new WWW("file://" + fileName);
			wwwList.Add(www);
			// Files load one at a time; a file that fails to load is skipped.
			yield return www;

			if (www.error == null)
			{
                var texture = www.texture;
                texture.name = Path.GetFileNameWithoutExtension(fileName);
				textures.Add(texture);
			}
		}

		// 読み込んだテクスチャーを一枚のアトラステクスチャーにまとめる
		CreateAtlasTexture(textures, _characterPictureData.atlas);
		yield return new WaitForEndOfFrame();

		// After Apply the atlas holds its own copy of the pixels, so the requests and source
		// textures can be released.
		foreach (var www in wwwList)
		{
			www.Dispose();
		}
		foreach (var texture in textures)
		{
			Destroy(texture);
		}

		// 角色圖片生成
		var source = Resources.Load<CharacterPicture>("Prefabs/Talk/CharacterPicture");
		var go = NGUITools.AddChild(_characterPictureRoot, source.gameObject);
		_characterPicture = go.GetComponent<CharacterPicture>();
		_characterPicture.UpdateCharacterPictureData(_characterPictureData, CharacterPicture.Size.Large, 0, 0);
		// Every new picture starts on the Normal expression.
		ChangeExpression(CharacterExpression.Normal);

		// OK
		Singleton<ShieldManager>.Instance.HideAlphaShield();
    }

	private void CreateAtlasTexture(List<Texture2D> textures, UIAtlas atlas)
	{
        // The atlas is square, 4096 pixels on each side, with a 1-pixel gap between sprites.
        var textureWidth = 4096;
        var borderSize = 1;

        var atlasTexture = new Texture2D(textureWidth, textureWidth, TextureFormat.RGBA4444, false);
        atlasTexture.name = "character_picture";

		var x = 0;
		var y = 0;
		var column = 0;
		var spriteList = new List<UISpriteData>();
		foreach (var texture in textures)
		{
			var spriteData = new UISpriteData();
			var height = texture.height;
			var width = texture.width;

			// Shelf packing: when the next texture would cross the right edge, a new row starts
			// above the tallest texture of the row just filled. Example: widths 1000, 2000 and
			// 1500 with heights 800, 900 and 700 place the first two at x 0 and 1001. The third
			// then wraps to x 0, y 901.
			if (textureWidth < x + width)
			{
				x = 0;
				y = y + borderSize + column;
				column = 0;
			}

			spriteData.name = texture.name;
			// Pixel rows count from the bottom, while the sprite rect is measured from the top.
			// Its y is therefore the texture size minus the row offset minus the height; for the
			// third texture above that is 4096 - 901 - 700 = 2495.
			spriteData.SetRect(x, textureWidth - y - height, width, height);

			atlasTexture.SetPixels32(x, y, width, height, texture.GetPixels32());
			x += borderSize + width;

			if (column < height)
			{
				column = height;
			}

			spriteList.Add(spriteData);
		}
		atlasTexture.Apply();

		atlas.spriteList = spriteList;
		atlas.spriteMaterial.mainTexture = atlasTexture;
	}

    // 表情変更相關
    private void OnTapChangeExpression()
    {
        if (_characterPicture == null)
        {
            return;
        }

        var expressionList = new List<CharacterExpression>();
        var nameList = new List<string>();
        // Menu entries follow the enum's declared order, so the picked index maps back through
        // expressionList.
        foreach (CharacterExpression expression in Enum.GetValues(typeof(CharacterExpression)))
        {
            expressionList.Add(expression);
            nameList.Add(expression.ToString());
        }
        OpenPullDownListWindow(nameList, (index) => {
            ChangeExpression(expressionList[index]);
        });
    }

    private void ChangeExpression(CharacterExpression expression)
    {
		if (_characterPicture != null)
		{
			_expressionButtonLabel.text = "表情変更\n" + expression.ToString();
       	 	_characterPicture.expressionType = expression;
		}
    }

    // 会話開始 会話終了
    private void OnTapChangeSpeak()
    {
        if (_characterPicture != null)
        {
            ChangeSpeak(!_inSpeaking);
        }
    }

    private void ChangeSpeak(bool isStart)
    {
		if (_characterPicture != null)
		{
	        if (isStart)
	        {
	            _characterPicture.Speak(-1);
				_speakButtonLabel.text = "会話終了";
	        }
	        else
	        {
	            _characterPicture.StopSpeaking();
				_speakButtonLabel.text = "会話開始";
	        }
	        // Recorded only here, so the toggle in OnTapChangeSpeak always flips the last applied
	        // state.
	        _inSpeaking = isStart;
        }
    }
}
