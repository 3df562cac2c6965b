// Stand-in for HOTween (outside code that can't be had here): one running tween.
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween
{
	/// <summary>
	/// Moves its target's members over its duration, after its delay, for its loops, on the
	/// HOTween clock (or inside a Sequence). The start values are read when it starts, so a value
	/// set after the tween is made but before it starts is where it starts from. A tween whose
	/// target object has been destroyed stops quietly.
	/// </summary>
	public class Tweener : IStepped
	{
		internal readonly object target;
		readonly List<ABSTweenPlugin> _plugins = new List<ABSTweenPlugin>();

		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal UpdateType updateType = UpdateType.Update;
		internal TweenDelegate.EaseFunc customEase;
		internal TweenCallbackInfo onStart;
		internal TweenCallbackInfo onUpdate;
		internal TweenCallbackInfo onComplete;
		internal Sequence owner;

		readonly bool _isFrom;
		float _overshootOrAmplitude = EaseCurves.DefaultOvershoot;
		float _period;
		bool _prepared;
		bool _started;
		bool _killed;
		bool _paused;
		bool _isComplete;
		float _elapsed;

		internal Tweener(object p_target, float p_duration, TweenParms p_parms, bool p_isFrom)
		{
			target = p_target;
			duration = p_duration;
			_isFrom = p_isFrom;
			if (p_parms == null) p_parms = new TweenParms();
			delay = p_parms.delay;
			loops = p_parms.loops;
			loopType = p_parms.loopType;
			easeType = p_parms.easeType;
			updateType = p_parms.updateType;
			onStart = p_parms.onStart;
			onUpdate = p_parms.onUpdate;
			onComplete = p_parms.onComplete;
			foreach (TweenParms.PropInfo prop in p_parms.props) {
				MemberAccess member = MemberAccess.Find(p_target, prop.name);
				if (member == null) {
					Debug.LogWarning("HOTween: " + (p_target == null ? "null target" : p_target.GetType().Name) + " has no field or property \"" + prop.name + "\" to tween");
					continue;
				}
				AddPlugin(member, prop.value as ABSTweenPlugin ?? new PlugValue(prop.value, prop.isRelative));
			}
		}

		/// <summary>A To tween of one member reached through the given access (the DOTween stand-in's shortcuts).</summary>
		internal Tweener(object p_target, float p_duration, MemberAccess p_member, object p_endVal)
		{
			target = p_target;
			duration = p_duration;
			AddPlugin(p_member, new PlugValue(p_endVal, false));
		}

		void AddPlugin(MemberAccess p_member, ABSTweenPlugin p_plugin)
		{
			p_plugin.Bind(this, p_member);
			_plugins.Add(p_plugin);
		}

		public bool isComplete { get { return _isComplete; } }

		public bool isFrom { get { return _isFrom; } }

		public float easeOvershootOrAmplitude { get { return _overshootOrAmplitude; } }

		public float easePeriod { get { return _period; } }

		internal TweenDelegate.EaseFunc easeFunc { get { return customEase ?? EaseCurves.Get(easeType); } }

		internal bool isAlive { get { return !_killed && !_isComplete; } }

		internal bool isPaused { get { return _paused; } }

		internal float elapsed { get { return _elapsed; } }

		/// <summary>Delay plus all cycles (one cycle for endless loops).</summary>
		internal float fullDuration { get { return delay + duration * (loops > 1 ? loops : 1); } }

		internal void SetEaseShape(TweenDelegate.EaseFunc p_ease, float p_overshootOrAmplitude, float p_period)
		{
			customEase = p_ease;
			_overshootOrAmplitude = p_overshootOrAmplitude;
			_period = p_period;
		}

		/// <summary>Stops the tween where it is; no callback fires.</summary>
		public void Kill()
		{
			_killed = true;
		}

		/// <summary>Jumps to the end and fires the completion callback.</summary>
		public void Complete()
		{
			if (!isAlive) return;
			if (!_started) {
				Begin();
				if (!isAlive) return;
			}
			Finish();
		}

		public void Pause()
		{
			_paused = true;
		}

		public void Play()
		{
			_paused = false;
		}

		/// <summary>Whether this tween moves p_target and is still running (not paused, complete or killed).</summary>
		public bool IsTweening(object p_target)
		{
			return isAlive && !_paused && ReferenceEquals(target, p_target);
		}

		/// <summary>A From tween puts its members at the start values at once.</summary>
		internal void PrepareFrom()
		{
			Prepare();
			Apply(0f);
		}

		bool IStepped.Advance(float p_deltaTime)
		{
			if (!isAlive) return false;
			if (owner != null || _paused) return true;
			Step(p_deltaTime);
			return isAlive;
		}

		UpdateType IStepped.updateType { get { return updateType; } }

		/// <summary>Moves the tween's clock on by p_deltaTime.</summary>
		internal void Step(float p_deltaTime)
		{
			if (!isAlive) return;
			if (IsTargetDestroyed()) {
				_killed = true;
				return;
			}
			_elapsed += p_deltaTime;
			if (!_started) {
				if (_elapsed < delay) return;
				Begin();
				if (!isAlive) return;
			}
			float t = _elapsed - delay;
			if (duration <= 0f || (loops >= 0 && t >= duration * (loops > 1 ? loops : 1))) {
				Finish();
				return;
			}
			int cycle = (int)(t / duration);
			float local = t - cycle * duration;
			if (loopType == LoopType.Yoyo && (cycle & 1) == 1) {
				local = duration - local;
			}
			Apply(local);
			TweenCallbackInfo.Invoke(onUpdate);
		}

		bool IsTargetDestroyed()
		{
			Object unityObject = target as Object;
			return !ReferenceEquals(unityObject, null) && unityObject == null;
		}

		void Prepare()
		{
			if (_prepared) return;
			_prepared = true;
			foreach (ABSTweenPlugin plugin in _plugins) {
				plugin.Startup();
			}
		}

		void Begin()
		{
			_started = true;
			Prepare();
			TweenCallbackInfo.Invoke(onStart);
		}

		void Apply(float p_time)
		{
			foreach (ABSTweenPlugin plugin in _plugins) {
				plugin.Apply(p_time);
			}
		}

		void Finish()
		{
			// A yoyo with an even number of cycles ends back at the start.
			bool endsAtStart = loopType == LoopType.Yoyo && loops > 1 && loops % 2 == 0;
			if (!IsTargetDestroyed()) {
				Apply(endsAtStart ? 0f : duration);
			}
			_isComplete = true;
			TweenCallbackInfo.Invoke(onUpdate);
			TweenCallbackInfo.Invoke(onComplete);
		}
	}

	/// <summary>Something the HOTween clock moves on each frame.</summary>
	internal interface IStepped
	{
		UpdateType updateType { get; }

		/// <summary>Moves on by the frame's time; false once it is done and can be dropped.</summary>
		bool Advance(float p_deltaTime);
	}
}
