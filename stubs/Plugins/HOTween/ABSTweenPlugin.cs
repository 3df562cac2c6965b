// Stand-in for HOTween (outside code that can't be had here): the base of the value plugins (the game's PlugLong derives from it).
using System;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;

namespace Holoville.HOTween.Plugins.Core
{
	/// <summary>
	/// Moves one field or property of a tween's target. The tween asks for the start and end once
	/// it starts (after its delay), then calls DoUpdate with the time into the current cycle.
	/// A To tween runs from the member's value to the given one; a From tween the other way.
	/// </summary>
	public abstract class ABSTweenPlugin
	{
		protected object _startVal;
		protected object _endVal;
		protected float _duration;
		protected bool isRelative;
		protected TweenDelegate.EaseFunc ease;

		readonly object _givenVal;
		readonly TweenDelegate.EaseFunc _ownEase;
		Tweener _tweenObj;
		MemberAccess _member;

		protected ABSTweenPlugin(object p_endVal, bool p_isRelative)
		{
			_givenVal = p_endVal;
			isRelative = p_isRelative;
		}

		protected ABSTweenPlugin(object p_endVal, EaseType p_easeType, bool p_isRelative)
			: this(p_endVal, p_isRelative)
		{
			_ownEase = EaseCurves.Get(p_easeType);
		}

		protected ABSTweenPlugin(object p_endVal, AnimationCurve p_easeAnimationCurve, bool p_isRelative)
			: this(p_endVal, p_isRelative)
		{
			if (p_easeAnimationCurve != null) {
				_ownEase = (t, b, c, d, a, p) => b + c * p_easeAnimationCurve.Evaluate(d > 0f ? t / d : 1f);
			}
		}

		/// <summary>The tween this plugin belongs to.</summary>
		protected Tweener tweenObj { get { return _tweenObj; } }

		protected abstract object startVal { get; set; }
		protected abstract object endVal { get; set; }
		protected abstract float GetSpeedBasedDuration(float p_speed);
		protected abstract void SetChangeVal();
		protected abstract void SetIncremental(int p_diffIncr);
		protected abstract void DoUpdate(float p_totElapsed);

		/// <summary>Writes the tweened member.</summary>
		protected void SetValue(object p_value)
		{
			_member.Set(p_value);
		}

		/// <summary>Reads the tweened member.</summary>
		protected object GetValue()
		{
			return _member.Get();
		}

		/// <summary>The type of the tweened member.</summary>
		internal Type memberType { get { return _member.valueType; } }

		internal void Bind(Tweener p_tweenObj, MemberAccess p_member)
		{
			_tweenObj = p_tweenObj;
			_member = p_member;
		}

		/// <summary>Takes the member's value as the start (To) or the end (From) and works out the change.</summary>
		internal void Startup()
		{
			_duration = _tweenObj.duration;
			ease = _ownEase ?? _tweenObj.easeFunc;
			if (_tweenObj.isFrom) {
				endVal = GetValue();
				startVal = _givenVal;
			} else {
				startVal = GetValue();
				endVal = _givenVal;
			}
			SetChangeVal();
		}

		internal void Apply(float p_totElapsed)
		{
			DoUpdate(p_totElapsed);
		}
	}
}
