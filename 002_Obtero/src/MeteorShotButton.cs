/*
 * Turns a held press into repeated shots. Awake wires press and release messages to OnPressShot
 * and OnReleaseShot and aims shots at the parent MeteorController's Shot. A press sends one shot
 * at once; while the press is held, Update turns the arrow toward the touch and sends another shot
 * each time the timer passes MeteorConst.ShotInterval. Each shot carries the touch point projected
 * onto the button's plane, clamped to the tap area and divided by its width. That same projection
 * also picks the arrow sprite.
 */
using Beltelio;
using UnityEngine;

public class MeteorShotButton : MonoBehaviour
{
	/// <summary>
	/// The arrow may turn at most this many degrees either side of straight up.
	/// </summary>
	private static readonly float _enableDegree = 45;
	[SerializeField]
	private GameObject _target;
	[SerializeField]
	private string _functionName;
	[SerializeField]
	private UIWidget[] _widgets;
	[SerializeField]
	private GameObject _pressedRoot;
	[SerializeField]
	private GameObject _notPressedRoot;

	bool _isPressed = false;
	/// <summary>
	/// Time since the last shot; Send resets it.
	/// </summary>
	float _timer = 0;

	protected Transform _cacheTransform;
	public Transform cacheTransform
	{
		get
		{
			if (_cacheTransform == null)
			{
				_cacheTransform = transform;
			}
			return _cacheTransform;
		}
	}

	public Color color
	{
		set
		{
			foreach (var widget in _widgets)
			{
				widget.color = value;
			}
		}
	}

	// タップ上の指方向矢印
	[SerializeField] private UISprite _arrow;
	[SerializeField] private UIWidget _tapArea;

	void Awake()
	{
		// as the scene file wired: the press and release of the button, and its shots to the meteor controller's Shot
		UIButtonMessage press = gameObject.AddComponent<UIButtonMessage>(); press.trigger = UIButtonMessage.Trigger.OnPress; press.functionName = "OnPressShot";
		UIButtonMessage release = gameObject.AddComponent<UIButtonMessage>(); release.trigger = UIButtonMessage.Trigger.OnRelease; release.functionName = "OnReleaseShot";
		_target = GetComponentInParent<MeteorController>().gameObject; _functionName = "Shot";
		_arrow.gameObject.SetActive(false);
		_pressedRoot.gameObject.SetActive(false);
		_notPressedRoot.gameObject.SetActive(true);
	}

	void Update()
	{
		if (_isPressed)
		{
			UpdateTarget();

			_timer += Time.deltaTime;
			// Send resets the timer, so with a ShotInterval of 0.2 a held press fires about every
			// 0.2 s after the first shot.
			if (_timer > MeteorConst.ShotInterval)
			{
				Send();
			}
		}
	}

	private void UpdateTarget()
	{
		// タッチの位置に矢印
		Vector3 screenPos = ScreenToPoint(UICamera.lastTouchPosition);
		_arrow.transform.localRotation = Vector3Ext.LookAt2D(Vector3.zero, screenPos, Vector2.up);
		// ある一定以上の角度にならないようにクランプ
		var angle = _arrow.transform.localEulerAngles;
		// Euler z runs 0–360, so turns the other way appear above 180: 300 is clamped to 315 and
		// 60 to 45, while 350 and 20 pass unchanged.
		if (angle.z > 180 && angle.z < 360 - _enableDegree)
		{
			angle.z = 360 - _enableDegree;
		}
		else if (angle.z > _enableDegree && angle.z < 180)
		{
			angle.z = _enableDegree;
		}
		_arrow.transform.localEulerAngles = angle;
	}

	void OnPressShot()
	{
		// A repeated press while held is ignored, so the immediate shot is not doubled.
		if (!_isPressed)
		{
			_isPressed = true;
			Send ();
			_pressedRoot.gameObject.SetActive(true);
			_notPressedRoot.gameObject.SetActive(false);

			transform.localScale = Vector3.one;
			color = Color.gray;
			_arrow.gameObject.SetActive(true);
			UpdateTarget();
		}
	}

	void OnReleaseShot()
	{
		_isPressed = false;
		_pressedRoot.gameObject.SetActive(false);
		_notPressedRoot.gameObject.SetActive(true);

		color = Color.white;
		_arrow.gameObject.SetActive(false);

	}

	void Send()
	{
		_timer = 0;

		// With no function name nothing is sent, but the timer is still reset.
		if (string.IsNullOrEmpty(_functionName))
		{
			return;
		}
		if (_target == null)
		{
			_target = gameObject;
		}
		// Dividing by width brings x into −0.5..0.5 and y into 0..height/width; a missing receiver
		// is not an error.
		_target.SendMessage(_functionName, ScreenToPoint(UICamera.lastTouchPosition) / _tapArea.width, SendMessageOptions.DontRequireReceiver);
	}

	// ビューポート単位から3D空間の座標に変更
	protected Vector3 ScreenToPoint(Vector2 screenPos)
	{
		Transform transform = cacheTransform;

		// The plane passes through the button and faces back along its rotation, so touches land
		// on the button's surface; a ray that misses it gives Vector3.zero.
		Plane plane = new Plane(transform.rotation * Vector3.back, transform.position);
		float dist;

		Ray ray = UICamera.currentCamera.ScreenPointToRay(screenPos);

		if (!plane.Raycast(ray, out dist))
		{
			return Vector3.zero;
		}
		Vector3 hitPoint = ray.GetPoint(dist);

		Vector3 localPos = transform.InverseTransformPoint(hitPoint);
		// 左右の可動域
		if (localPos.x < -_tapArea.width / 2)
		{
			localPos.x = -_tapArea.width / 2;
		}
		else if (localPos.x > _tapArea.width / 2)
		{
			localPos.x = _tapArea.width / 2;
		}

		// 上下の可動域
		if (localPos.y > _tapArea.height)
		{
			localPos.y = _tapArea.height;
		}
		else if (localPos.y < 0)
		{
			localPos.y = 0;
		}
		// 矢印の画像の処理
		var scaledPos = localPos / _tapArea.width;
		// Higher touches pick lower sprite numbers, with y divided by width: 0.9 gives 6 − 5 = 1,
		// 0.3 gives 6 − 2 = 4, and 0 gives 6, clamped to 5.
		var index = 6 - Mathf.CeilToInt(scaledPos.y * 5);
		if (index <= 0)
		{
			index = 1;
		}
		else if (index > 5)
		{
			index = 5;
		}
		_arrow.spriteName = "arrow_" + index;
		_arrow.MakePixelPerfect();
		return localPos;
	}
}
