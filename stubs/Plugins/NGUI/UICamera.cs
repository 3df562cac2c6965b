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
		public Vector2 delta;
		public Camera pressedCam;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	static readonly List<UICamera> list = new List<UICamera>();

	static MouseOrTouch s_touch;
	static GameObject s_touched;
	static int s_touchFrame;

	// The touch of the tap or drag being delivered (a new one each tap), at the last touch position on the first UI camera; null between taps.
	public static MouseOrTouch currentTouch
	{
		get
		{
			if (EngineHost.Tapped == null) return null;
			if (s_touched != EngineHost.Tapped || s_touchFrame != Time.frameCount) s_touch = new MouseOrTouch { pos = lastTouchPosition, pressedCam = mainCamera ?? BlankCamera() };
			s_touched = EngineHost.Tapped;
			s_touchFrame = Time.frameCount;
			// During a drag the touch moves with it.
			s_touch.pos = lastTouchPosition + EngineHost.DragMoved;
			s_touch.delta = EngineHost.DragDelta;
			return s_touch;
		}
	}
	// Every NGUI scene file held a UI camera; with none built from the code, a touch is taken by a blank orthographic one.
	static Camera s_blank;
	static Camera BlankCamera()
	{
		if (s_blank == null)
		{
			s_blank = new GameObject("UICamera").AddComponent<Camera>();
			s_blank.orthographic = true;
			Object.DontDestroyOnLoad(s_blank.gameObject);
		}
		return s_blank;
	}

	// The camera that took the touch: the first UI camera, or the blank one.
	public static Camera currentCamera { get { return mainCamera ?? BlankCamera(); } }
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
