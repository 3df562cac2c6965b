/*
 * Dims a set of NGUI widgets while pressed and restores them on release. A shared rate, animated
 * by HOTween, scales each widget's own starting alpha.
 */
using UnityEngine;
using Holoville.HOTween;
using Beltelio.Util;

public class TapEffect : MonoBehaviour
{
	[SerializeField]
	bool _includeInactive;
	[SerializeField]
	UIWidget[] targets = new UIWidget[0];
	[SerializeField]
	float _alphaTargetValue = 0.7f;

	public UIWidget[] effectTargets
	{
		get { return targets; }
		set
		{
			targets = value;
			// New targets have their current alpha captured as base values.
			_targetsInitialAlpha = new float[targets.Length];
			for (int i = 0; i < targets.Length; i++)
			{
				_targetsInitialAlpha[i] = targets[i].alpha;
			}
		}
	}

	float[] _targetsInitialAlpha = new float[0];
	void Awake()
	{
		// With no targets set, child widgets are gathered, including inactive ones only when
		// _includeInactive is set.
		if(targets == null || targets.Length == 0)
		{
			targets = (_includeInactive) ? this.gameObject.GetComponentsInChildren<UIWidget>( true ) : Beltelio.Util.ObjectUtil.GetActiveComponentsInChildren<UIWidget>(this.gameObject);
		}
		_targetsInitialAlpha = new float[targets.Length];
		for (int i = 0; i < targets.Length; i++)
		{
			_targetsInitialAlpha[i] = targets[i].alpha;
		}
	}

	float _currentAlphaRate = 1f;
	public void OnPress(bool isDown)
	{
		// The rate first jumps to the start value, so each press tweens 1 to 0.7 and each release
		// 0.7 to 1.
		_currentAlphaRate = isDown ? 1f : _alphaTargetValue;
		// HOTween finds alphaRate by name, so the tween depends on that property name.
		HOTween.To(this, 0.2f, new TweenParms()
			.Prop("alphaRate", isDown ? _alphaTargetValue : 1f));
	}

	public float alphaRate
	{
		get { return _currentAlphaRate; }
		set { 
			_currentAlphaRate = value;
			for (int i = 0; i < targets.Length; i++)
			{
				// A widget starting at 0.5 alpha shows 0.35 at rate 0.7.
				targets[i].alpha = _targetsInitialAlpha[i] * _currentAlphaRate;
			}
		}
	}

	void OnDisable()
	{
		if (targets == null) return;
		
		for(int i = 0; i < targets.Length; i++)
		{
			targets[i].alpha = _targetsInitialAlpha[i];
		}
	}
}
