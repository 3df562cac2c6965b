/*
 * Fits the background, UI and any registered cameras to one shared viewport rect and orthographic
 * size, based on how the screen's width-to-height ratio compares with a minimum and a maximum.
 * Refresh stores the rect and size in static fields and applies them to every non-null camera it
 * holds, and AddCamera applies the current values to cameras added later. Awake refreshes once. On
 * Android API level 26 or later, Update refreshes again whenever the ratio changes. One exact
 * screen size counts as having a safe area, which replaces the screen height with a fixed height
 * and adds a bottom margin. Shake calls are scaled by the default height before reaching a motion
 * object.
 */
using System.Collections.Generic;
using Beltelio;
using UnityEngine;

public class CameraManager : Singleton<CameraManager>
{
	[SerializeField] private Camera _backgroundCamera;
	[SerializeField] private Camera _uiCamera;
	[SerializeField] private List<Camera> _otherCameras;
	[SerializeField] private MotionObject _motionObject;
	[SerializeField] private float _minAspect = 0.5625f;
	[SerializeField] private bool _isAnchorBottom;

	private float _screenAspectRatio;
	private float _maxAspect = 0.6666667f;
	/// <summary>
	/// Static so that the static SetCameraRect and AddCamera can apply them without an instance.
	/// </summary>
	private static Rect _currentRect;
	private static float _currentSize;
	[SerializeField] private int _defaultHeight = 1136;
	private int _safeAreaHeight = 2202;
	private const int safeAreaMarginTop = 132;
	private const int safeAreaMarginBottom = 102;
	private bool _canUpdateAspect;

	public static Camera backgroundCamera
	{
		get
		{
			return Singleton<CameraManager>.Instance._backgroundCamera;
		}
	}
	public static Camera uiCamera
	{
		get
		{
			return Singleton<CameraManager>.Instance._uiCamera;
		}
	}
	public static List<Camera> otherCameras
	{
		get
		{
			return Singleton<CameraManager>.Instance._otherCameras;
		}
	}

	public int defaultHeight
	{
		get
		{
			return _defaultHeight;
		}
	}

	public int defaultWidth
	{
		get
		{
			// With the defaults, 1136 * 0.5625 = 639.
			return (int)(_defaultHeight * _minAspect);
		}
	}

	public int clippingHeight
	{
		get
		{
			// A 1080x2400 screen has a ratio of 0.45, giving 2400 * 0.45 / 0.5625 = 1920.
			if (_screenAspectRatio < _minAspect)
			{
				return (int)(Screen.height * _screenAspectRatio / _minAspect);
			}
			else
			{
				return Screen.height;
			}
		}
	}

	public static float cameraSize
	{
		get
		{
			return _currentSize;
		}
	}

	public static bool hasSafeArea
	{
		get
		{
			return Screen.height == 2436 && Screen.width == 1125;
		}
	}

	void Awake()
	{
		Refresh();

		// Reads Build.VERSION.SDK_INT through the Java bridge; level 26 and up turns on the
		// per-frame checks in Update.
		using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
		{
			if (version.GetStatic<int>("SDK_INT") >= 26)
			{
				_canUpdateAspect = true;
			}
		}

		Debug.Log("_canUpdateAspect: " + _canUpdateAspect);
	}

	void Update()
	{
		if (_canUpdateAspect)
		{
			var screenAspectRatio = Screen.width * 1f / (hasSafeArea ? _safeAreaHeight : Screen.height);
			// Approximately avoids refreshing every frame for float noise in the same ratio.
			if (Mathf.Approximately(_screenAspectRatio, screenAspectRatio) == false)
			{
				Refresh();
			}
		}
	}

	private void Refresh()
	{
		_screenAspectRatio = (float)Screen.width / (float)(hasSafeArea ? _safeAreaHeight : Screen.height);
		var top = 0f;
		var bottom = 0f;
		var currentSize = 1f;
		// Wider than the maximum: a 1536x2048 screen (0.75) gets top = (1 - 0.6667 / 0.75) / 2 ≈
		// 0.056, used as the horizontal inset, leaving a width of about 0.889.
		if (_screenAspectRatio > _maxAspect)
		{
			top = (1 - _maxAspect / _screenAspectRatio) / 2;
			bottom = 0f;
			currentSize = 1f;
		}
		else if (_screenAspectRatio < _minAspect)
		{
			top = 0f;
			bottom = (1f - _screenAspectRatio / _minAspect) / 2;
			if (hasSafeArea)
			{
				// For the safe-area screen this is 2202 * 639 / 1125 / 1136 ≈ 1.10.
				currentSize = (float)_safeAreaHeight * (float)this.defaultWidth / Screen.width / this.defaultHeight;
			}
			else
			{
				currentSize = 1f;
			}
		}
		_currentSize = currentSize;
		if (hasSafeArea)
		{
			// The viewport starts 102 / 2436 ≈ 0.042 up from the bottom and ignores the horizontal
			// inset.
			_currentRect = new Rect(0f, safeAreaMarginBottom * 1f / Screen.height, 1, 1 - bottom * 2f);
		}
		else if (_isAnchorBottom)
		{
			_currentRect = new Rect(top, 0f, 1 - top * 2f, 1 - bottom * 2f);
		}
		else
		{
			_currentRect = new Rect(top, bottom, 1 - top * 2f, 1 - bottom * 2f);
		}

		SetCameraRect(_backgroundCamera);
		SetCameraRect(_uiCamera);

		foreach (var camera in otherCameras)
		{
			SetCameraRect(camera);
		}
	}

	private static void SetCameraRect(Camera camera)
	{
		if (camera != null)
		{
			camera.rect = _currentRect;
			camera.orthographicSize = _currentSize;
		}
	}

	public static void AddCamera(Camera camera)
	{
		// Duplicates are ignored, so a camera is updated only once per Refresh.
		if (camera != null && !otherCameras.Contains(camera))
		{
			otherCameras.Add(camera);
			SetCameraRect(camera);
		}
	}

	public static void RemoveCamera(Camera camera)
	{
		if (camera != null)
		{
			otherCameras.Remove(camera);
		}
	}

	public void Shake(float value = 20, System.Action callback = null, float duration = 0.1f)
	{
		// The default value of 20 becomes 20 / 1136 * 2 ≈ 0.035.
		float motionValue = value / _defaultHeight * 2;
		_motionObject.Shake(motionValue, callback, duration);
	}

	public void ShakeLoop(float value = 20, float vibration = 0.01f)
	{
		float motionValue = value / _defaultHeight * 2;
		_motionObject.ShakeLoop(motionValue, vibration);
	}

	public void ShakeStop()
	{
		_motionObject.ShakeStop();
	}
}
