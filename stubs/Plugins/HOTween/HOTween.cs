// Stand-in for HOTween (outside code that can't be had here): makes, finds and stops tweens, and runs them every frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core.Easing;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<IStepped> _running = new List<IStepped>();
		static HOTweenClock _clock;

		/// <summary>Tweens p_target's members from their values to those in p_parms over p_duration seconds.</summary>
		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener tweener = new Tweener(p_target, p_duration, p_parms, false);
			Register(tweener);
			return tweener;
		}

		/// <summary>Tweens one member of p_target to p_endVal (or by p_endVal, if relative), with the default settings.</summary>
		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative));
		}

		/// <summary>Puts p_target's members at the values in p_parms at once and tweens them back to where they were.</summary>
		public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener tweener = new Tweener(p_target, p_duration, p_parms, true);
			tweener.PrepareFrom();
			Register(tweener);
			return tweener;
		}

		/// <summary>Tweens to the values in p_parms with a spring that overshoots and settles.</summary>
		public static Tweener Punch(object p_target, float p_duration, TweenParms p_parms, float p_punchAmplitude, float p_punchPeriod)
		{
			Tweener tweener = new Tweener(p_target, p_duration, p_parms, false);
			tweener.SetEaseShape(EaseCurves.Get(EaseCurves.Family.Elastic, EaseCurves.Mode.Out), p_punchAmplitude, p_punchPeriod);
			Register(tweener);
			return tweener;
		}

		/// <summary>Stops the tweens of p_target (or p_target itself, if it is a tween); returns how many.</summary>
		public static int Kill(object p_target)
		{
			Tweener tweener = p_target as Tweener;
			if (tweener != null) {
				bool alive = tweener.isAlive;
				tweener.Kill();
				return alive ? 1 : 0;
			}
			Sequence sequence = p_target as Sequence;
			if (sequence != null) {
				sequence.Kill();
				return 1;
			}
			List<Tweener> found = TweensOf(p_target);
			foreach (Tweener t in found) t.Kill();
			return found.Count;
		}

		/// <summary>Jumps the tweens of p_target (or p_target itself) to their end; returns how many.</summary>
		public static int Complete(object p_target)
		{
			Tweener tweener = p_target as Tweener;
			List<Tweener> found = tweener != null ? new List<Tweener> { tweener } : TweensOf(p_target);
			int count = 0;
			foreach (Tweener t in found) {
				if (!t.isAlive) continue;
				t.Complete();
				count++;
			}
			return count;
		}

		/// <summary>Whether p_target has a tween that is running (or waiting out its delay).</summary>
		public static bool IsTweening(object p_target)
		{
			foreach (Tweener t in TweensOf(p_target)) {
				if (!t.isPaused) return true;
			}
			return false;
		}

		public static int Pause(object p_target)
		{
			List<Tweener> found = TweensOf(p_target);
			foreach (Tweener t in found) t.Pause();
			return found.Count;
		}

		public static int Play(object p_target)
		{
			List<Tweener> found = TweensOf(p_target);
			foreach (Tweener t in found) t.Play();
			return found.Count;
		}

		/// <summary>The live tweens whose target is p_target.</summary>
		static List<Tweener> TweensOf(object p_target)
		{
			List<Tweener> found = new List<Tweener>();
			if (p_target == null) return found;
			foreach (IStepped item in _running) {
				Tweener t = item as Tweener;
				if (t != null && t.isAlive && ReferenceEquals(t.target, p_target)) found.Add(t);
			}
			return found;
		}

		internal static void Register(IStepped p_item)
		{
			if (_clock == null) {
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_clock = go.AddComponent<HOTweenClock>();
			}
			_running.Add(p_item);
		}

		/// <summary>Moves every tween and sequence on by the frame's time.</summary>
		internal static void Update()
		{
			if (_running.Count == 0) return;
			float scaled = Time.deltaTime;
			float unscaled = Time.unscaledDeltaTime;
			IStepped[] items = _running.ToArray();
			foreach (IStepped item in items) {
				bool keep;
				try {
					keep = item.Advance(item.updateType == UpdateType.TimeScaleIndependentUpdate ? unscaled : scaled);
				} catch (Exception e) {
					// A failing callback is logged, as the engine would, and the other tweens go on.
					Debug.LogException(e);
					keep = true;
				}
				if (!keep) _running.Remove(item);
			}
		}
	}

	/// <summary>The hidden object whose Update runs the tweens; made on first use and kept across scenes.</summary>
	internal sealed class HOTweenClock : MonoBehaviour
	{
		void Update()
		{
			HOTween.Update();
		}
	}
}
