/*
 * Lets HOTween animate long values by keeping typed copies of the start, end and change next to
 * the boxed values the base plugin stores. The setters fill the typed fields, SetChangeVal then
 * derives the change, and DoUpdate applies the eased fraction to it on each update.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class PlugLong : ABSTweenPlugin
{
	long typedStartVal;
	long typedEndVal;
	long changeVal;
	
	public PlugLong( long p_endVal )
			: base((object)p_endVal, false) {}
	public PlugLong( long p_endVal, EaseType p_easeType )
			: base((object)p_endVal, p_easeType, false) {}
	public PlugLong( long p_endVal, bool p_isRelative )
			: base((object)p_endVal, p_isRelative) {}
	public PlugLong( long p_endVal, EaseType p_easeType, bool p_isRelative )
			: base((object)p_endVal, p_easeType, p_isRelative) {}
	public PlugLong( long p_endVal, AnimationCurve p_easeAnimationCurve, bool p_isRelative )
			: base((object)p_endVal, p_easeAnimationCurve, p_isRelative) {}
	
	// ===================================================================================
	// PROTECTED METHODS ---------------------------------------------------------------

	protected override object startVal
	{
		get { return _startVal; }
		set {
			// For a relative from-tween, the given value is an offset from the end value.
			if (tweenObj.isFrom && isRelative) {
				_startVal = (object)(typedStartVal = typedEndVal + (long)value);
			} else {
				_startVal = (object)(typedStartVal = (long)value);
			}
		}
	}
	protected override object endVal
	{
		get { return _endVal; }
		set { _endVal = (object)(typedEndVal = (long)value); }
	}
	
	protected override float GetSpeedBasedDuration( float p_speed )
	{
		// Duration is the absolute change divided by speed, so a change of -300 at speed 100 gives
		// 3.
		float speedDuration = changeVal / p_speed;
		if ( speedDuration < 0 ) speedDuration = -speedDuration;
		return speedDuration;
	}
	
	protected override void SetChangeVal()
	{
		// For a relative to-tween the end value is an offset: start 100 with end 50 gives a change
		// of 50 and a real end of 150.
		if ( isRelative && !tweenObj.isFrom ) {
			changeVal = typedEndVal;
			endVal = (object)(typedStartVal + typedEndVal);
		} else {
			changeVal = typedEndVal - typedStartVal;
		}
	}
	
	protected override void SetIncremental( int p_diffIncr )
	{
		// Shifts the start by p_diffIncr whole changes, so an incremental loop continues from
		// where the previous one ended.
		typedStartVal += changeVal * p_diffIncr;
	}
	
	protected override void DoUpdate( float p_totElapsed )
	{
		// Easing from 0 to 1 yields a fraction. The change times that fraction is cast to long,
		// truncating toward zero, so start 0 and change 1000 at 0.5 give 500.
		var res = ease(p_totElapsed, 0, 1f, _duration, tweenObj.easeOvershootOrAmplitude, tweenObj.easePeriod);
		
		// result value
		SetValue((object)(typedStartVal + (long)(changeVal * res)));
	}
}
