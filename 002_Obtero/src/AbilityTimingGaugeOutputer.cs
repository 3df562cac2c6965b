/*
 * Base for gauge outputs that slide in on Show and out on Hide. It keeps a percent that rises to 1
 * and falls back, computed from a local progress value. Subclasses override Play and may override
 * the percent properties.
 */
using UnityEngine;
using Beltelio.Scene;

public class AbilityTimingGaugeOutputer : BaseScript
{
	[SerializeField] SlideInOutObject _slide;
	[SerializeField] Animation _targetAnimation;
	[SerializeField] GameObject _targetObject;

	float _percent;
	float _localPercent;

	protected float _duration;

	public virtual float percent
	{
		get{return _percent;}
		set{_percent = value;}
	}

	/// <summary>
	/// Setting this sets percent to 1 minus the distance from 1, so percent peaks at 1: local 0.7
	/// or 1.3 give 0.7, local 1 gives 1, and local 2 gives 0.
	/// </summary>
	public virtual float localPercent
	{
		get{return _localPercent;}
		set
		{
			_localPercent = value;

			var localPercentAbs = (1 - _localPercent) > 0 ? 1 - _localPercent : -(1 - _localPercent);
			percent = 1 - localPercentAbs;
		}
	}

	public override void Awake ()
	{
		base.Awake ();

		// as the prefab held: its slide, deeper than the placeholders reach
		if (_slide == null) _slide = NGUITools.AddChild<SlideInOutObject>(gameObject);
		// Starts slid out so the output is hidden until Show.
		_slide.SlideOut (true, null);
	}

	/// <summary>
	/// Does nothing here; subclasses supply the movement.
	/// </summary>
	public virtual void Play()
	{
	}

	/// <summary>
	/// Both values reset to 0 before sliding in, so each Show begins from an empty gauge.
	/// </summary>
	public virtual void Show(bool isBand)
	{
		percent = 0;
		localPercent = 0;

		_slide.SlideIn (false, null);
	}

	public virtual void Hide()
	{
		_slide.SlideOut (false, null);
	}
}
