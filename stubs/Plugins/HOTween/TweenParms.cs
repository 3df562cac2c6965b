// Stand-in for HOTween (outside code that can't be had here): the settings of a tween, written as a chain.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	/// <summary>
	/// What a tween moves (Prop: a field or property name and its end value or plugin) and how:
	/// ease (EaseOutQuad when none is asked), delay, loops, clock and callbacks.
	/// </summary>
	public class TweenParms
	{
		internal struct PropInfo
		{
			public string name;
			public object value;
			public bool isRelative;
		}

		internal readonly List<PropInfo> props = new List<PropInfo>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal TweenCallbackInfo onStart;
		internal TweenCallbackInfo onUpdate;
		internal TweenCallbackInfo onComplete;

		public TweenParms Prop(string p_propName, object p_endValOrPlugin)
		{
			return Prop(p_propName, p_endValOrPlugin, false);
		}

		public TweenParms Prop(string p_propName, object p_endValOrPlugin, bool p_isRelative)
		{
			props.Add(new PropInfo { name = p_propName, value = p_endValOrPlugin, isRelative = p_isRelative });
			return this;
		}

		/// <summary>Forgets the properties given so far and tweens this one.</summary>
		public TweenParms NewProp(string p_propName, object p_endValOrPlugin)
		{
			props.Clear();
			return Prop(p_propName, p_endValOrPlugin);
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		public TweenParms Delay(float p_delay)
		{
			delay = p_delay;
			return this;
		}

		/// <summary>Plays p_loops cycles; -1 loops for ever.</summary>
		public TweenParms Loops(int p_loops, LoopType p_loopType)
		{
			loops = p_loops;
			loopType = p_loopType;
			return this;
		}

		public TweenParms UpdateType(UpdateType p_updateType)
		{
			updateType = p_updateType;
			return this;
		}

		/// <summary>Called when the tween starts, after its delay.</summary>
		// Preferred where an anonymous method without parameters fits both forms.
		[OverloadResolutionPriority(1)]
		public TweenParms OnStart(TweenDelegate.TweenCallback p_function)
		{
			onStart = new TweenCallbackInfo(p_function);
			return this;
		}

		public TweenParms OnStart(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onStart = new TweenCallbackInfo(p_function, p_funcParms);
			return this;
		}

		/// <summary>Called after each update of the values.</summary>
		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			onUpdate = new TweenCallbackInfo(p_function);
			return this;
		}

		/// <summary>Called once the tween has reached its end.</summary>
		// Preferred where an anonymous method without parameters fits both forms.
		[OverloadResolutionPriority(1)]
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = new TweenCallbackInfo(p_function);
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onComplete = new TweenCallbackInfo(p_function, p_funcParms);
			return this;
		}
	}

	/// <summary>A callback with or without parameters.</summary>
	internal sealed class TweenCallbackInfo
	{
		readonly TweenDelegate.TweenCallback _plain;
		readonly TweenDelegate.TweenCallbackWParms _withParms;
		readonly object[] _parms;

		public TweenCallbackInfo(TweenDelegate.TweenCallback p_function)
		{
			_plain = p_function;
		}

		public TweenCallbackInfo(TweenDelegate.TweenCallbackWParms p_function, object[] p_parms)
		{
			_withParms = p_function;
			_parms = p_parms;
		}

		public static void Invoke(TweenCallbackInfo p_info)
		{
			if (p_info == null) return;
			if (p_info._plain != null) {
				p_info._plain();
			} else if (p_info._withParms != null) {
				p_info._withParms(new TweenEvent(p_info._parms));
			}
		}
	}
}
