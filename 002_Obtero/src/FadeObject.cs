/*
 * Shows and hides a UI group by tweening its alpha together with a vertical slide between its
 * original local position and an offset one. Show and Hide first make sure the widget lists are
 * built and kill any running tween on this object. They then tween the tweenAlpha and
 * tweenPosition properties, whose setters push alpha to every collected widget and panel and move
 * the cached transform. isFading stays true from the start of a show or hide until its completion
 * handler runs, which then calls the optional callback.
 */
using UnityEngine;
using Beltelio.Scene;
using Holoville.HOTween;
using System.Collections.Generic;


/// <summary>
/// フェードするオブジェクト
/// </summary>
public class FadeObject : BaseScript
{
	public delegate void OnComplete();

	public enum Direction
	{
		TopToBottom,
		BottomToTop
	}

	/// <summary>
	/// 表示用の移動距離
	/// </summary>
	[SerializeField]
	private float _showDistance = 100f;
	
	/// <summary>
	/// 表示用の持続時間
	/// </summary>
	[SerializeField]
	private float _showDuration = 0.3f;
	
	/// <summary>
	/// 表示演出のイーズタイプ
	/// </summary>
	[SerializeField]
	private EaseType _showEaseType = EaseType.EaseInOutCubic;
	

	[SerializeField]
	private Direction _showDirection;

	/// <summary>
	/// 非表示用の移動距離
	/// </summary>
	[SerializeField]
	private float _hideDistance = 100f;
	
	/// <summary>
	/// 非表示用の持続時間
	/// </summary>
	[SerializeField]
	private float _hideDuration = 0.4f;
	
	/// <summary>
	/// 非表示演出のイーズタイプ
	/// </summary>
	[SerializeField]
	private EaseType _hideEaseType = EaseType.EaseInBack;

		
	[SerializeField]
	private Direction _hideDirection = Direction.TopToBottom;

	/// <summary>
	/// UIPanelに持たれていない操作対象のパネル
	/// </summary>
	[SerializeField]
	private UIPanel[]				_optionPanels;
	
	/// <summary>
	/// Child panels collected by InitWidgets; widgets belonging to these panels are left out of
	/// _uiWidgets.
	/// </summary>
	private UIPanel[]				_uiPanels;
	
	private List<UIWidget>			_uiWidgets;
	
	/// <summary>
	/// 初期化されているか
	/// </summary>
	private bool 					_isInited;

	/// <summary>
	/// 初期位置が計算されているかどうか
	/// </summary>
	private bool 					_isInitedPosition;

	private bool					_isFading;
	
	/// <summary>
	/// Captured once, before any tween moves the transform; both the show and hide offsets are
	/// measured from it.
	/// </summary>
	private Vector3					_originPosition;

	/// <summary>
	/// フェード中のα値
	/// </summary>
	private float					_tweenAlpha = 1.0f;
	
	private Transform				_cacheTransform;
	
	private OnComplete 				_onShowComplete;
	
	private OnComplete 				_onHideComplete;

	public bool isFading{
		get{
			return _isFading;
		}

		protected set{
			_isFading = value;
		}
	}

	/// <summary>
	/// フェードアルファ値
	/// </summary>
	public float tweenAlpha
	{
		get{
			return _tweenAlpha;
		}
		set{
			_tweenAlpha = value;
			
			// Requires InitWidgets to have run, otherwise _uiWidgets is null; Prewarm, Show and
			// Hide all ensure this.
			foreach( UIWidget widget in _uiWidgets )
			{
				widget.alpha = _tweenAlpha;
			}
			
			foreach( UIPanel panel in _uiPanels )
			{
				panel.alpha = _tweenAlpha;
			}

			if( null != _optionPanels )
			{
				foreach( UIPanel panel in _optionPanels )
				{
					panel.alpha = _tweenAlpha;
				}
			}
		}
	}

	/// <summary>
	/// 移動距離
	/// </summary>
	public Vector3 tweenPosition
	{
		get{ return _cacheTransform.localPosition; }
		set{ _cacheTransform.localPosition = value; }
	}
	
	/// <summary>
	/// 初期位置を保持する
	/// </summary>
	public void InitOriginPosition()
	{
		if (false == _isInitedPosition)
		{
			// The _isInitedPosition guard keeps later calls from recording a mid-tween position as
			// the origin.
			_cacheTransform = transform;
			_originPosition = _cacheTransform.localPosition;
			_isInitedPosition = true;
		}		
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void InitWidgets()
	{
		InitOriginPosition();
		
		_uiPanels = GetComponentsInChildren<UIPanel>(true);
		_uiWidgets = new List<UIWidget>(GetComponentsInChildren<UIWidget>(true));
		// The index advances only when nothing is removed, because RemoveAt shifts the next widget
		// into slot i.
		for (int i = 0; i < _uiWidgets.Count; )
		{
			if( IsChildOfPanels( _uiWidgets[i] ) )
			{
				_uiWidgets.RemoveAt(i);
			}
			else
			{
				++i;
			}
		}
		
		_isInited = true;
	}

	private bool IsChildOfPanels( UIWidget widget )
	{
		if( null != _uiPanels && 0 < _uiPanels.Length )
		{
			if( widget.panel != null )
			{
				foreach( UIPanel panel in _uiPanels )
				{
					if( widget.panel == panel )
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// 表示用の前準備（透明にしておく）
	/// </summary>
	public void Prewarm()
	{
		// Leaves the group active but fully transparent until Show runs.
		gameObject.SetActive(true);
		
		if( false == _isInited )
		{
			InitWidgets();
		}
		
		tweenAlpha = 0.0f;
	}
	
	/// <summary>
	/// 表示
	/// </summary>
	public void Show(OnComplete onComplete = null)
	{
		_onShowComplete = onComplete;
		
		gameObject.SetActive(true);
		
		if( false == _isInited )
		{
			InitWidgets();
		}
		
		_isFading = true;

		tweenAlpha = 0.0f;
		tweenPosition = GetShowPosition();
		// Killing the previous tween first stops a running Hide from competing with this one over
		// the same properties.
		HOTween.Kill(this);
		HOTween.To(
			this,
			_showDuration,
			new TweenParms()
				.Prop("tweenAlpha", 1)
				.Prop("tweenPosition", _originPosition)
				.Ease(_showEaseType)
				.OnComplete( OnShowComplete )
		);
	}
	
	/// <summary>
	/// 表示用アニメーション終了時に呼ばれる
	/// </summary>
	private void OnShowComplete()
	{
		_isFading = false;
		
		if( null != _onShowComplete )
		{
			_onShowComplete();
		}
	}
	
	/// <summary>
	/// 非表示
	/// </summary>
	public void Hide(OnComplete onComplete = null)
	{
		if( false == _isInited )
		{
			InitWidgets();
		}
		
		_isFading = true;
		
		_onHideComplete = onComplete;
		// Unlike Show, Hide leaves the object's active state unchanged at both start and end.
		Vector3 outPosition = GetHidePosition();
		HOTween.Kill(this);
		HOTween.To(
			this,
			_hideDuration,
			new TweenParms()
				.Prop("tweenAlpha", 0)
				.Prop("tweenPosition", outPosition)
				.Ease(_hideEaseType)
				.OnComplete( OnHideComplete )
		);
	}
		
	/// <summary>
	/// 非表示用アニメーション終了時に呼ばれる
	/// </summary>
	private void OnHideComplete()
	{
		_isFading = false;
		
		if( null != _onHideComplete )
		{
			_onHideComplete();
		}
	}


	/// <summary>
	/// 非表示用ポジション取得
	/// </summary>
	/// <returns></returns>
	private Vector3 GetHidePosition()
	{
		// Hide moves away from the origin: BottomToTop ends above it and TopToBottom below. With
		// origin y 0 and distance 100, TopToBottom ends at y -100.
		Vector3 v = _originPosition;
		if( Direction.BottomToTop == _hideDirection )
		{
			v = v + new Vector3(0, _hideDistance, 0);
		}
		else
		{
			v = v - new Vector3(0, _hideDistance, 0);
		}

		return v;
	}

	/// <summary>
	/// 表示用ポジション取得
	/// </summary>
	/// <returns></returns>
	private Vector3 GetShowPosition()
	{
		// Show starts on the side it comes from: BottomToTop begins one distance below the origin
		// and rises, while TopToBottom begins above and descends.
		Vector3 v = _originPosition;
		if( Direction.BottomToTop == _showDirection)
		{
			v = v - new Vector3(0, _showDistance, 0);
		}
		else
		{
			v = v + new Vector3(0, _showDistance, 0);
		}

		return v;
	}
}
