/*
 * Renders each queued capture entry through a pooled avatar and an offscreen camera, and writes
 * one PNG per entry under the app root's Exports folder. BeforeChangeView starts CoExport on a
 * copy of the scene's current entry list. It reports false whether or not anything was exported.
 * CoExport borrows one avatar and runs CoCaptureImage for each entry in turn, then returns the
 * avatar to the pool and hides the loading display. The _exporting flag keeps a second export from
 * starting while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Beltelio;
using UnityEngine;

/// <summary>
/// PlayerAvatarの截圖
/// </summary>
public class CaptureAvatarExporterCaptureView : CaptureAvatarExporterViewBase
{
    /// <summary>
    /// Parent for the borrowed avatar; the avatar also takes this object's layer.
    /// </summary>
    [SerializeField]
    private Transform _container;

    /// <summary>
    /// Its targetTexture must be set: both the camera aspect and the size of every exported PNG
    /// come from it.
    /// </summary>
    [SerializeField]
    private Camera _camera;

    /// <summary>
    /// Borrowed in CoExport and used by each CoCaptureImage run; it is only valid until CoExport
    /// releases it.
    /// </summary>
    private PlayerAvatarAnimation _playerAvatarInstance;

    /// <summary>
    /// True from the start of CoExport until the avatar is returned; while it is set,
    /// BeforeChangeView does not start another export.
    /// </summary>
    private bool _exporting = false;

	public override bool CanShowMenu()
	{
        return 0 < GetCurrentCapturePlayerDataList().Count;
	}

	public override string GetMenuName()
	{
		return "開始截圖";
	}

	public override void BeforeChangeView(CallbackBeforeChangeView callBack)
	{
		var players = GetCurrentCapturePlayerDataList();

		// Also taken when an export is already running, so a second request just answers the
		// callback.
		if (0 < players.Count && !_exporting)
		{
			var go = gameObject;
			// The object is activated first because Unity cannot start a coroutine on an inactive
			// GameObject.
			go.SetActive(true);

			// The list is copied so that replacing or editing the scene's list during the export
			// does not change which entries are captured.
			StartCoroutine(CoExport(new List<CapturePlayerData>(players), () => {
				go.SetActive(false);
				callBack.Invoke(false);
			}));
		}
		else
		{
			callBack.Invoke(false);
		}
	}

	public override void SetUp()
    {
    
    }

    public override void Release()
    {
    }

    delegate void CompletedExport();

    private IEnumerator CoExport(List<CapturePlayerData> players, CompletedExport callBack)
    {
        Singleton<LoadingManager>.Instance.DisplayLoading();

        _exporting = true;

        // キャプチャ元カメラのアスペクト比を、テクスチャに合わせる
        _camera.aspect = (float)_camera.targetTexture.width / (float)_camera.targetTexture.height;

        _playerAvatarInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        _playerAvatarInstance.gameObject.SetActive(true);
        _playerAvatarInstance.transform.parent = _container.transform;
        _playerAvatarInstance.transform.localScale = Vector3.one;
        _playerAvatarInstance.transform.localPosition = Vector3.zero;
        _playerAvatarInstance.gameObject.layer = _container.gameObject.layer; // アバターのキャプチャ用レイヤー

        _playerAvatarInstance.StopAutoWink();

        string directoryPath = GetAppRootPath() + "Exports/";

        for (int i = 0; i < players.Count; ++i)
        {
            // Waiting for each capture to finish before starting the next lets all entries share
            // the single avatar.
            yield return StartCoroutine(CoCaptureImage(players[i], directoryPath));
        }

        _playerAvatarInstance.Release();
        Singleton<PoolingManager>.Instance.ReleasePoolingObject(_playerAvatarInstance);

        _exporting = false;

        Singleton<LoadingManager>.Instance.HideLoading();

        callBack();
    }

    /// <summary>
    /// Applies one entry's look and facing, waits for its atlas, plays the pose up to stopTime,
    /// then renders the camera and saves a PNG.
    /// </summary>
    private IEnumerator CoCaptureImage(CapturePlayerData capturePlayerData, string directoryPath)
    {
        var pauseData = capturePlayerData.pauseData;

        // Cleared by the atlas-updated callback given to SetUp below.
        bool setting = true;

        _playerAvatarInstance.direction = pauseData.animationDirection;

		_playerAvatarInstance.SetUp(capturePlayerData.animationData, new BaseAvatarAnimation.OnUpdateAtlasDelegate(() => {
			setting = false;
		}));

        while (setting)
        {
            yield return null;
        }

		yield return new WaitForEndOfFrame();

		_playerAvatarInstance.Play(pauseData.animationName);

		yield return new WaitForEndOfFrame();

        float stopTime = pauseData.stopTime;

		// Ends as soon as the animation time reaches stopTime or playback stops. With the default
		// stand pose's stopTime of 0, the loop usually ends at once.
		while (_playerAvatarInstance.isPlaying && _playerAvatarInstance.lastAnimationTime < stopTime)
		{
            yield return new WaitForEndOfFrame();
		}

        _playerAvatarInstance.Stop();

		// Only a dialog is shown; the image is still captured and written.
		if (_playerAvatarInstance.hasErrorRenderTexture)
		{
            string message = "找不到圖片，可能截圖不完全。\n";
			message += "重新讀取AssetBundle，請試著更新以下環境至最新。\n環境：\n" + Obtero.Config.HOST + "\n";
            message += capturePlayerData.outputPath + "\n";

			OpenErrorDialog(message);
		}

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // カメラ描画のキャプチャ
        RenderTexture.active = _camera.targetTexture;
        _camera.Render();

        // The texture matches the target texture's size, for example 512x512 gives a 512x512 PNG,
        // and has no mipmaps.
        Texture2D texture = new Texture2D(_camera.targetTexture.width, _camera.targetTexture.height, TextureFormat.ARGB32, false);
        texture.wrapMode = TextureWrapMode.Clamp;
        texture.filterMode = FilterMode.Bilinear;
        texture.ReadPixels(new Rect(0f, 0f, _camera.targetTexture.width, _camera.targetTexture.height), 0, 0);
        texture.Apply();

        byte[] bytes = texture.EncodeToPNG();

        // Only the encoded bytes are needed after this point, so the texture is destroyed right
        // away.
        Object.Destroy(texture);

        string path = directoryPath + capturePlayerData.outputPath;

        // outputPath may contain subfolders, such as the custom-player folder, so they are created
        // before writing.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);

        RenderTexture.active = null;
    }
}
