/*
 * Applies alpha and color to every UIWidget beneath this object, inactive ones included, and
 * tweens them with HOTween through the alpha and color properties. Alpha acts as a factor on each
 * widget's own alpha, recorded by instance ID when the widget is first gathered, so fading to 0
 * and back to 1 restores the originals. The setters gather widgets through UpdateWidgets when no
 * list exists yet. The static helpers add the component on demand.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIWidgetのcolorを全階層変更する
/// </summary>
public class ColorObject : BaseScript
{
	protected float _alpha = 1.0f;
	protected Color _color = new Color(1, 1, 1);

	private UIWidget[] _widgets;
	private Action callback;
	private Dictionary<int, float> _alphas;
	private string _hex;

	private Tweener _tweener;

	public virtual float alpha {
		get {
			return _alpha;
		}
		set {
			if( _widgets == null ) {
				UpdateWidgets();
			}

			for( int i = 0; i < _widgets.Length; i++ ) {
				UIWidget widget = _widgets[i];
				if( widget != null ) {
					int id = widget.GetInstanceID();
					if( _alphas.ContainsKey(id) == false ) {
						_alphas.Add(id, widget.alpha);
					}
					// A widget first seen at 0.8 gets 0.4 for value 0.5, and 0.8 again for 1.
					float a = _alphas[id] * value;
					widget.alpha = a;
				}
			}
			_alpha = value;
		}
	}

	public virtual Color color {
		get {
			// Reads this object's own UIWidget when it has one, otherwise the last color set.
			if( GetComponent<UIWidget>() != null ) {
				_color = GetComponent<UIWidget>().color;
			}
			return _color;
		}
		set {
			if( _widgets == null ) {
				UpdateWidgets();
			}

			foreach( UIWidget widget in _widgets ) {
				if( widget != null ) {
					widget.color = value;
				}
			}
			_color = value;
		}
	}

	public string hex
	{
		get { return _hex; }
		set {
			_hex = value;
			if( _hex == string.Empty ) {
				return;
			}
			color = ColorUtil.HexToColor(_hex);
		}
	}

	/// <summary>
	/// Start呼んだら子の更新かける
	/// </summary>
	public override void Start()
	{
		base.Start();
		UpdateWidgets();
		// senderがInitしてないので、こちらで
		if( _widgets != null ) {
			// Reapplies the current factor to the freshly gathered widgets.
			alpha = alpha;
		}
	}

	public void UpdateWidgets()
	{
		_widgets = GetComponentsInChildren<UIWidget>(true);
		if( _alphas == null ) {
			_alphas = new Dictionary<int, float>();
		}
		foreach( UIWidget widget in _widgets ) {
			int id = widget.GetInstanceID();
			// Entries are never replaced or removed, so a widget keeps the base alpha it had when
			// first gathered.
			if( _alphas.ContainsKey(id) == false ) {
				_alphas[id] = widget.color.a;
			}
		}
	}

	public void ChangeAlpha(float a, float time = 0.3f, Action cal = null, EaseType type = EaseType.Linear)
	{
		callback = cal;
		// Regathers first, so children added since the last call are faded too. Alpha and color
		// share one tweener, so either call stops the other's tween.
		UpdateWidgets();
		if( _tweener != null ) {
			_tweener.Kill();
		}
		_tweener = HOTween.To(this, time, new TweenParms()
			.Prop("alpha", a)
			.OnComplete(Complete)
			.Ease(type));
	}

	public void ChangeColor(Color c, float time = 0.3f, Action cal = null, EaseType type = EaseType.Linear)
	{
		callback = cal;
		UpdateWidgets();
		if( _tweener != null ) {
			_tweener.Kill();
		}
		_tweener = HOTween.To(this, time, new TweenParms()
			.Prop("color", c)
			.OnComplete(Complete)
			.Ease(type));
	}

	/// <summary>
	/// animation
	/// </summary>
	private void AlphaUpdate(float val)
	{
		alpha = val;
	}

	private void ColorUpdate(Color val)
	{
		color = val;
	}

	private void Complete()
	{
		// The callback stays stored after firing until the next Change call replaces it.
		if( callback != null ) {
			callback();
		}
	}

	public static void ChangeAlpha(GameObject go, float alpha, float time = 0.3f, Action onComplete = null)
	{
		ColorObject w = GetOrAddColorObject(go);
		w.ChangeAlpha(alpha, time, onComplete);
	}

	public static ColorObject GetOrAddColorObject(GameObject go)
	{
		ColorObject c = go.GetComponent<ColorObject>();
		if( c == null ) {
			c = go.AddComponent<ColorObject>();
		}
		return c;
	}

	public virtual void Stop()
	{
		if ( _tweener != null ) {
			_tweener.Kill();
		}
	}
}
