/*
 * On/off toggle built from a UISlider and a UIScrollBar kept at the same position, 1 for on and 0
 * for off. Dragging the scroll bar moves both and hides both labels. When the drag ends, the
 * switch snaps to the nearer side; a release without movement counts as a click and flips the
 * state. Setting isOn notifies onSwitch and the SendMessage receiver, then tweens positionValue
 * with HOTween over 0.1 seconds and shows the matching label when done. Init must run before
 * positionValue is used, because it fetches both components.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio.Scene;

public class Switcher : BaseScript
{

	//アイコンをクリックしたときにアイコンを移動するかかる時間
	private static readonly float duration = 0.1f;

	public GameObject scrollBar; //スイッチを作成するのに使うスクロールバー
	public GameObject slider; //スイッチを作成するのに使うスライダー
	public GameObject labelOn; //スイッチオンになったときに表示するラベル
	public GameObject labelOff; //スイッチオフになったときに表示するラベル
	public GameObject eventReceiver; //イベントを受信するオブジェクト
	public string functionName; //受信したときに呼び出す関数名

	private UISlider uiSlider;
	private UIScrollBar uiScrollBar;

	private bool isMoving;
	private bool isAnimating;//アニメーション中か
	
	public bool startsOn = true; //初期状態の値
	private bool _isOn = true;
	
	public bool isOn
	{
		get { return _isOn; }
		set
		{
			_isOn = value;
			if (onSwitch != null)
			{
				onSwitch (_isOn);
			}

			if (eventReceiver != null && !string.IsNullOrEmpty(functionName) && Application.isPlaying) 
			{
				eventReceiver.SendMessage (functionName, _isOn, SendMessageOptions.DontRequireReceiver);
			}
			// Drags and clicks are ignored from here until the tween completes.
			isAnimating = true;

			//移動を始める
			HOTween.To(this, duration, new TweenParms()
			           .Prop("positionValue", _isOn ? 1.0f : 0.0f) //positionValue が 1,0に移行する
					   .OnComplete(() =>
					{
				isAnimating = false;
				isMoving = false;
				labelOn.SetActive(_isOn);
				labelOff.SetActive(!_isOn);
			}));
		}
	}

	/// <summary>
	/// 値が変更された時に呼び出されるコールバック
	/// このクラスを使うひとは有効活用してください。
	/// </summary>
	/// <value>The on switch.</value>
	public Action<bool> onSwitch;
	
	//アイコンの場所を動的に変更できるようにする
	public float positionValue
	{
		// HOTween finds this property through the name string "positionValue" in the isOn setter,
		// so renaming it breaks the tween.
		get { return uiScrollBar.value; }
		set
		{
			if (uiSlider.value != value)
			{
				uiSlider.value = value;
			}
			if (uiScrollBar.value != value)
			{
				uiScrollBar.value = value;
			}
		}
	}

	public override void Init ()
	{
		// Init sets _isOn directly, so the starting state fires no callbacks or messages.
		_isOn = startsOn;
		uiSlider = slider.GetComponent<UISlider>();
		uiScrollBar = scrollBar.GetComponent<UIScrollBar>();

		//値が変わったときのイベントを設定
		EventDelegate.Add (uiScrollBar.onChange, ScrollBarChanged);
		uiScrollBar.onDragFinished += DragFinished;
		
		//最初の位置を設定する
		positionValue = isOn ? 1.0f : 0.0f;

		isMoving = false;
		labelOn.SetActive(isOn);
		labelOff.SetActive(!isOn);
	}

	public override void Format ()
	{
		// Drops the onSwitch subscribers, so a reused switch starts without callbacks.
		onSwitch = null;
	}

	//移動を始める時の処理
	public void ScrollBarChanged()
	{
		isMoving = true;
		labelOn.SetActive(false);
		labelOff.SetActive(false);
		positionValue = uiScrollBar.value;
	}
	
	//移動が終わった時の処理
	public void DragFinished()
	{
		if (isAnimating)
		{
			return;
		}

		if (isMoving)
		{
			// Past the midpoint means on: a release at 0.7 turns on, while 0.5 turns off.
			isOn = positionValue > 0.5f;
		}
		else
		{
			//移動していなくて終わるときはクリックしたとき
			Clicked();
		}
	}
	
	//スイッチがOnOffされた時の処理
	public void Clicked()
	{
		if (isMoving || isAnimating)
		{
			return;
		}
		isOn = !_isOn;
	}
}
