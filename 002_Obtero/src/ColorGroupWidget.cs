/*
 * Applies one alpha or color to a serialized list of NGUI widgets and widget groups, skipping null
 * entries. It fades the alpha with a HOTween tween on the alpha property and calls an optional
 * callback once at the end.
 */
using Holoville.HOTween;
using Beltelio.Util;
using UnityEngine;

public class ColorGroupWidget : MonoBehaviour
{
	public delegate void OnComplete();

	ColorGroupWidget.OnComplete _onComplete;
	[SerializeField] private UIWidget[] _widgets;
	[SerializeField] private UIWidgetGroup[] _widgetGroups;

	private Tweener _tweener;
	private float _alpha = 1f;

	public UIWidget[] widgets { set { _widgets = value; } }

	public virtual float alpha {
		get {
			return this._alpha;
		}
		set {
			if( _widgets != null ) {
				foreach( var widget in _widgets ) {
					if( widget != null ) {
						widget.alpha = value;
					}
				}
			}
			if( _widgetGroups != null ) {
				foreach( var widgetGroup in _widgetGroups ) {
					if( widgetGroup != null ) {
						widgetGroup.alpha = value;
					}
				}
			}
			// Stored after applying, so the getter, which the tween reads for its start value,
			// reports the last value set.
			_alpha = value;
		}
	}

	public virtual Color color {
		set {
			if( _widgets != null ) {
				foreach( var widget in _widgets ) {
					if( widget != null ) {
						widget.color = value;
					}
				}
			}
			if( _widgetGroups != null ) {
				foreach( var widgetGroup in _widgetGroups ) {
					if( widgetGroup != null ) {
						widgetGroup.color = value;
					}
				}
			}
		}
	}

	public void ChangeAlpha(float alpha, float time = 0.3f, OnComplete onComplete = null, EaseType type = EaseType.Linear)
	{
		// The new callback replaces any earlier one before the old tween is killed, so at most the
		// newest caller is notified.
		_onComplete = onComplete;
		if( _tweener != null ) {
			_tweener.Kill();
		}
		_tweener = HOTween.To(this, time, new TweenParms()
			.Prop("alpha", alpha)
			.OnComplete(Complete)
			.Ease(type));
	}

	private void Complete()
	{
		if( _onComplete != null ) {
			_onComplete();
			// Cleared after the call, so it runs at most once per ChangeAlpha.
			_onComplete = null;
		}
	}
}
