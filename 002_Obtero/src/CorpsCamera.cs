/*
 * Singleton wrapping the avatar camera. Shakes go through a MotionObject, and zooms tween
 * orthographicSize. Every zoom method kills the camera's running tweens first, so the latest call
 * wins.
 */
using Holoville.HOTween;
using Beltelio;
using UnityEngine;

public class CorpsCamera : Singleton<CorpsCamera>
{
	private const float _originSize = 1f;
	private const float _zoomInSize = 0.6f;

	[SerializeField]
	private Camera _camera;

	[SerializeField]
	private MotionObject _motionObject;
	
	public Camera avatarCamera
	{
		get{ return _camera;}
	}

	public void Shake(float time = 0.1f)
	{
		_motionObject.Shake(20f, duration: time);
	}

	public void ShakeLoop()
	{
		_motionObject.ShakeLoop(20f, 0.01f);
	}

	public void ShakeStop()
	{
		_motionObject.ShakeStop();
	}

	public void ZoomOut(float time = 0.1f)
	{
		// Relative zoom: each call adds 0.05 to the current size, for example 0.6 to 0.65. It
		// reads the value before the kill, so a tween in progress is extended from wherever it
		// stopped.
		var size = _camera.orthographicSize + 0.05f;

		HOTween.Kill(_camera);
		HOTween.To(_camera, time, new TweenParms().Prop("orthographicSize", size));
	}

	public void ZoomIn(bool useAnimation = true, float size = _zoomInSize, float time = 0.1f)
	{
		HOTween.Kill(_camera);

		if (useAnimation)
		{
			HOTween.To(_camera, time, new TweenParms().Prop("orthographicSize", size));
		}
		else
		{
			_camera.orthographicSize = size;
		}
	}

	public void Reset(float time = 0.5f)
	{
		// Returns to the base size of 1 over 0.5 s by default.
		float size = _originSize;

		HOTween.Kill(_camera);
		HOTween.To(_camera, time, new TweenParms().Prop("orthographicSize", size));
	}
}
