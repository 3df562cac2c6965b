using System.Collections;
using UnityEngine;

/// <summary>
/// The cameras of a mini-game: one films the avatars' animation, one the UI over it. Shake jolts
/// the animation camera for a moment; UseCommonCamera makes both film through the common camera
/// instead of their own (the team raid does so).
/// </summary>
public class MiniGameCameraController : MonoBehaviour
{
	[SerializeField]
	private Camera _animationCamera;

	[SerializeField]
	private Camera _uiCamera;

	[SerializeField]
	private Camera _commonCamera;

	[SerializeField]
	private float _shakeTime = 0.3f;

	private Vector3 _shakeOrigin;
	private bool _isShaking;

	private void Awake()
	{
		// as the scene file filled: the animation camera films orthographically, a unit a pixel of the screen, where a touch is aimed
		_animationCamera.orthographic = true;
		_animationCamera.orthographicSize = Screen.height / 2f;
	}

	public Camera animationCamera
	{
		get { return _animationCamera; }
	}

	public Camera uiCamera
	{
		get { return _uiCamera; }
	}

	public void UseCommonCamera()
	{
		if (_commonCamera == null || (_animationCamera == _commonCamera && _uiCamera == _commonCamera))
		{
			return;
		}
		_animationCamera.gameObject.SetActive(false);
		_uiCamera.gameObject.SetActive(false);
		_animationCamera = _commonCamera;
		_uiCamera = _commonCamera;
	}

	/// <summary>vibration: how far, in the camera's units, it jolts at first; it settles over the shake.</summary>
	public void Shake(float vibration)
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		if (_isShaking)
		{
			StopAllCoroutines();
			_animationCamera.transform.localPosition = _shakeOrigin;
		}
		StartCoroutine(CoShake(vibration));
	}

	private IEnumerator CoShake(float vibration)
	{
		_isShaking = true;
		Transform cameraTransform = _animationCamera.transform;
		_shakeOrigin = cameraTransform.localPosition;
		float elapsed = 0f;
		int sign = 1;
		while (elapsed < _shakeTime)
		{
			float power = vibration * (1f - elapsed / _shakeTime);
			cameraTransform.localPosition = _shakeOrigin + new Vector3(sign * power, -sign * power * 0.5f, 0f);
			sign = -sign;
			yield return null;
			elapsed += Time.deltaTime;
		}
		cameraTransform.localPosition = _shakeOrigin;
		_isShaking = false;
	}
}
