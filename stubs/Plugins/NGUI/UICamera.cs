// Stand-in for NGUI (outside code that can't be had here): the cameras that take UI input and the touch of the tap being delivered (none between taps).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	public class MouseOrTouch
	{
		public Vector2 pos;
		public Camera pressedCam;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	static readonly List<UICamera> list = new List<UICamera>();

	static MouseOrTouch s_touch;
	static GameObject s_touched;
	static int s_touchFrame;

	// The touch of the tap being delivered (a new one each tap), at the last touch position on the first UI camera; null between taps.
	public static MouseOrTouch currentTouch
	{
		get
		{
			if (EngineHost.Tapped == null) return null;
			if (s_touched != EngineHost.Tapped || s_touchFrame != Time.frameCount) s_touch = new MouseOrTouch { pos = lastTouchPosition, pressedCam = mainCamera };
			s_touched = EngineHost.Tapped;
			s_touchFrame = Time.frameCount;
			return s_touch;
		}
	}
	public static Camera currentCamera;
	public static Vector2 lastTouchPosition = Vector2.zero;

	public int eventReceiverMask = -1;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	// The camera of the first UI camera that is on.
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera cam in list)
			{
				if (cam != null && cam.cachedCamera != null) return cam.cachedCamera;
			}
			return null;
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
