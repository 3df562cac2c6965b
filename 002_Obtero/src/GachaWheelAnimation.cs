using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;
using Obtero.Models.Data;

/// <summary>
/// Drag-driven wheel of odds balls. Touches add clamped spin speed, Update turns the container, and
/// passing the completion speed schedules one rotation callback.
/// </summary>
// The wheel carried a collider for its drag.
[RequireComponent(typeof(BoxCollider))]
public class GachaWheelAnimation : BaseScript
{
	// タッチして回すところのタッチ受け取り
	[SerializeField]
	GachaTouchReceiver _receiver;

	// 対象オブジェクト
	[SerializeField]
	GameObject _contnainer;

	[SerializeField]
	GachaBallSetter _balls;

	/// <summary>
	/// _beginingRotation, _touchRotation and _localOffset are not read anywhere in this class.
	/// </summary>
	float _beginingRotation;	// 始まりの角度

	float _touchRotation;	// タップの角度

	Vector3 _localOffset;	// マスのタッチ位置

	// 液晶をドラッグする速度の重さ
	[SerializeField]
	float _dragSpeedRate = 2.0f;

	// ドラッグで加えられる回転速度を制限
	[SerializeField]
	float _addRotateSpeedLimit = 30.0f;

	// 完了判定にはいる回転速度
	[SerializeField]
	float _completeRotationSpeed = 360.0f;

	// 完了判定との間を空ける
	[SerializeField]
	float _completeRotationDuration = 0.5f;

	// Highだった判定に入る回転速度
	[SerializeField]
	float _highRotationSpeed = 640.0f;

	// 回転速度の現在の上限
	[SerializeField]
	float _maxRotationSpeed = 1440.0f;

	// SEを再生し始める回転速度
	[SerializeField]
	float _lowRotateSeSpeed = 180.0f;
	
	// SEを再生し始める回転速度
	[SerializeField]
	float _middleRotateSeSpeed = 360.0f;
	
	// SEを再生し始める回転速度
	[SerializeField]
	float _highRotateSeSpeed = 640.0f;
	
	// SEを再生し始める回転速度
	[SerializeField]
	float _turboRotateSeSpeed = 1000.0f;

	// 回転する速度
	[SerializeField]
	float _rotationSpeed = 0;

	// すでに終了条件に達したか？
	[SerializeField]
	bool _isStartComplete = false;

	// 傾けるTween
	Tweener _tweener;

	// 回転したときのコールバック
	public delegate void OnRotationDelegate(bool isHigh, bool isRight);

	// 回し終わったときのコールバック
	public delegate void OnCompleteDelegate();

	// タッチしたときのコールバック
	public delegate void OnTouchDelegate();

	// 離したときのコールバック
	public delegate void OnReleaseDelegate();

	// 回転させたときのコールバック保持用
	OnRotationDelegate _onRotationCallback;

	// 離したときのコールバック保持用
	OnReleaseDelegate _onReleaseCallback;


	// 対象のTransform保持
	Transform _containerTransform;

	/// <summary>
	/// Swapping the container after Awake has no effect on rotation, because _containerTransform is
	/// cached there.
	/// </summary>
	public GameObject container
	{
		set
		{
			_contnainer = value;
		}

		get
		{
			return _contnainer;
		}
	}

	/// <summary>
	/// HOTween animates this property by name in Tilt. The getter returns 0 to 360, so Tilt starts
	/// from the current angle without wrapping.
	/// </summary>
	public float rotation
	{
		set
		{
			_containerTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, value));
		}

		get
		{
			return _containerTransform.localEulerAngles.z;
		}
	}

	/// <summary>
	/// 起動時の処理
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		// as the scene file pointed it: the wheel's own touch receiver, behind the collider that lets its drag in
		_receiver = gameObject.AddComponent<GachaTouchReceiver>();
		// タッチしてたり離したときのメソッドを登録
		_receiver.onTouch += OnTouch;
		_receiver.onRelease += OnRelease;

		// Transformを取る
		_containerTransform = _contnainer.transform;
	}

	/// <summary>
	/// 毎フレームの更新
	/// </summary>
	void Update()
	{
		// Speed is in degrees per second. A positive value turns counterclockwise about +Z.
		_containerTransform.Rotate(Vector3.forward * _rotationSpeed * Time.deltaTime);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Format()
	{
		// 初期位置に戻してあげて・・
		_containerTransform.localRotation = Quaternion.Euler(Vector3.zero);

		// 静かにしてあげて・・・
		_rotationSpeed = 0.0f;
		// Re-arms the completion check. An OnComplete that is still pending from Invoke is not
		// cancelled here.
		_isStartComplete = false;
	}

	/// <summary>
	/// ガチャ後につかう変数
	/// </summary>
	public void Setup(OnRotationDelegate onRotationCallback,
	                  OnTouchDelegate onTouchCallback,
	                  OnReleaseDelegate onReleaseCallback,
	                  OnCompleteDelegate onCompleteCallback,
	                  List<GachaOddsData> oddsList)
	{
		// The touch and complete callbacks are accepted but never stored, so they are never
		// called.
		_onRotationCallback = onRotationCallback;
		_onReleaseCallback = onReleaseCallback;
		_balls.Setup(oddsList);
	}

	/// <summary>
	/// 破棄される時の処理
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// コールバックを削除
		_receiver.onTouch -= OnTouch;
		_receiver.onRelease -= OnRelease;

		// Tweenも消す
		_tweener = null;
	}

	/// <summary>
	/// つかんでるとき
	/// </summary>
	void OnTouch(Vector3 worldPosition, Vector3 localPosition, Vector3 worldOffset, Vector3 localOffset)
	{
		// Tweenを止めるよ
		if (_tweener != null) {
			// A new drag takes over from any running tilt; otherwise the tween and the drag would
			// both write the rotation.
			_tweener.Kill();
			_tweener = null;
		}

		// どうーっ・・・
		var beforeRadian = Mathf.Atan2(localPosition.y - localOffset.y, localPosition.x - localOffset.x);
		var beforeAngle  = beforeRadian * Mathf.Rad2Deg;

		// マイナスは困りますね
		if (beforeAngle < 0)
		{
			// Both angles are wrapped, so crossing the 0 degree line gives a jump of about ±360.
			// That jump is then held to _addRotateSpeedLimit.
			beforeAngle += 360;
		}

		// どうーっ・・・
		var afterRadian = Mathf.Atan2(localPosition.y, localPosition.x);
		var afterAngle = afterRadian * Mathf.Rad2Deg;
		// マイナスは困りますね
		if (afterAngle < 0)
		{
			afterAngle += 360;
		}

		// 差分を適当に計算したり・・
		var addRotateSpeed = (afterAngle - beforeAngle) * _dragSpeedRate;

		// Example: a 5 degree drag at rate 2 adds 10 deg/s. 20 degrees would give 40, which is
		// clamped to 30.
		AddRotateSpeed(addRotateSpeed);
	}

	void AddRotateSpeed(float addRotateSpeed) {
		// リミットを超えないようにあれこれするよ
		addRotateSpeed = Mathf.Clamp(addRotateSpeed, _addRotateSpeedLimit * -1.0f, _addRotateSpeedLimit);

		// 回転速度を求める
		_rotationSpeed += addRotateSpeed;

		// スピードリミット
		_rotationSpeed = Mathf.Clamp(_rotationSpeed, _maxRotationSpeed * -1, _maxRotationSpeed);

		// 回転SEを再生します
		PlayRotateSE();

		// スピードが速いと・・・
		if (_completeRotationSpeed <= Mathf.Abs(_rotationSpeed) && !_isStartComplete)
		{
			// 速いから開封ね
			_isStartComplete = true;
			// Only the first time the speed reaches _completeRotationSpeed. OnComplete is then
			// called by name after the delay, using the speed at that later moment.
			Invoke("OnComplete", _completeRotationDuration);
		}
	}

	/// <summary>
	/// 回転にあった音を再生します
	/// </summary>
	void PlayRotateSE()
	{
		// 速度の絶対値計算してあげて
		float speed = Mathf.Abs(_rotationSpeed);

		// どれに該当するかな・・・
		if (_turboRotateSeSpeed < speed)
		{
			// The thresholds are checked from the highest down and are strict. Below the lowest
			// one, the loop sound stops.
			SoundManager.Instance.PlayLoopSE(SeId.GachaRollTurboSpeed, 0, 1.0f);
		}
		else if (_highRotateSeSpeed < speed)
		{
			SoundManager.Instance.PlayLoopSE(SeId.GachaRollHighSpeed, 0, 1.0f);
		}
		else if (_middleRotateSeSpeed < speed)
		{
			SoundManager.Instance.PlayLoopSE(SeId.GachaRollMiddleSpeed, 0, 1.0f);
		}
		else if (_lowRotateSeSpeed < speed)
		{
			SoundManager.Instance.PlayLoopSE(SeId.GachaRollLowSpeed, 0, 1.0f);
		}
		else
		{
			SoundManager.Instance.StopLoopSE();
		}
	}

	/// <summary>
	/// 回転終了
	/// </summary>
	void OnComplete()
	{
		// 回転したよーー
		if (_onRotationCallback != null)
		{
			// isHigh compares absolute speed with _highRotationSpeed; isRight is true for positive
			// (counterclockwise) speed.
			_onRotationCallback(_highRotationSpeed < Mathf.Abs(_rotationSpeed), 0 < _rotationSpeed);
		}
	}

	/// <summary>
	/// 離したとき
	/// </summary>
	void OnRelease(Vector3 worldPosition, Vector3 localPosition, Vector3 worldOffset, Vector3 localOffset)
	{
		// 離したのでコールバックを呼び出す
		if (_onReleaseCallback != null)
		{
			_onReleaseCallback();
		}
	}

	/// <summary>
	/// ちょっと傾けて終わったことを足します
	/// </summary>
	public void Tilt()
	{
		// Tilts 10 degrees further over 2 seconds. The wheel can keep spinning in Update while
		// this runs.
		_tweener = HOTween.To(this,
		                      2.0f,
		                      new TweenParms()
		                      .Prop("rotation", _contnainer.transform.localEulerAngles.z + 10)
		                      .Ease(EaseType.EaseInOutSine));
	}


}
