// Stand-in for DOTween (outside code that can't be had here): the tweens, shortcuts and settings the game calls, run on the HOTween stand-in's clock.
using UnityEngine;
using DG.Tweening.Core;
using Holoville.HOTween.Core;
using HOTweenEase = Holoville.HOTween.EaseType;

namespace DG.Tweening
{
	/// <summary>The eases the game asks for. A tween with none set eases out (quadratic).</summary>
	public enum Ease
	{
		InExpo,
		OutExpo,
		InOutCubic
	}

	public delegate void TweenCallback();

	/// <summary>A tween or a sequence. It plays from when it is made.</summary>
	public abstract class Tween
	{
		internal virtual void SetEase(Ease p_ease) {}
		internal virtual void SetDelay(float p_delay) {}
		internal abstract void SetOnComplete(TweenCallback p_action);
	}

	public class Tweener : Tween
	{
		internal readonly Holoville.HOTween.Tweener core;

		internal Tweener(object p_target, float p_duration, MemberAccess p_member, object p_endValue)
		{
			core = new Holoville.HOTween.Tweener(p_target, p_duration, p_member, p_endValue);
			Holoville.HOTween.HOTween.Register(core);
		}

		internal override void SetEase(Ease p_ease)
		{
			switch (p_ease) {
			case Ease.InExpo: core.easeType = HOTweenEase.EaseInExpo; break;
			case Ease.OutExpo: core.easeType = HOTweenEase.EaseOutExpo; break;
			default: core.easeType = HOTweenEase.EaseInOutCubic; break;
			}
		}

		internal override void SetDelay(float p_delay)
		{
			core.delay = p_delay;
		}

		internal override void SetOnComplete(TweenCallback p_action)
		{
			core.onComplete = p_action == null ? null : new Holoville.HOTween.TweenCallbackInfo(() => p_action());
		}
	}

	/// <summary>Tweens played one after another.</summary>
	public class Sequence : Tween
	{
		internal readonly Holoville.HOTween.Sequence core = new Holoville.HOTween.Sequence();

		internal Sequence()
		{
			core.Play();
		}

		internal override void SetOnComplete(TweenCallback p_action)
		{
			core.onComplete = p_action == null ? null : new TweenDelegate.TweenCallback(() => p_action());
		}
	}

	public static class DOTween
	{
		/// <summary>A new, playing sequence to append tweens to.</summary>
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		/// <summary>Tweens the alpha of the colour the getter gives to p_endValue, writing through the setter.</summary>
		public static Tweener ToAlpha(DOGetter<Color> p_getter, DOSetter<Color> p_setter, float p_endValue, float p_duration)
		{
			MemberAccess alpha = new MemberAccess("alpha", typeof(float),
				() => p_getter().a,
				v => { Color c = p_getter(); c.a = (float)v; p_setter(c); });
			return new Tweener(null, p_duration, alpha, p_endValue);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform p_target, Vector3 p_endValue, float p_duration)
		{
			MemberAccess scale = new MemberAccess("localScale", typeof(Vector3),
				() => p_target.localScale,
				v => p_target.localScale = (Vector3)v);
			return new Tweener(p_target, p_duration, scale, p_endValue);
		}

		/// <summary>Turns the transform (world rotation) to the given Euler angles, the short way round.</summary>
		public static Tweener DORotate(this Transform p_target, Vector3 p_endValue, float p_duration)
		{
			MemberAccess rotation = new MemberAccess("rotation", typeof(Quaternion),
				() => p_target.rotation,
				v => p_target.rotation = (Quaternion)v);
			return new Tweener(p_target, p_duration, rotation, Quaternion.Euler(p_endValue));
		}

		public static Tweener DOLocalMoveX(this Transform p_target, float p_endValue, float p_duration)
		{
			MemberAccess x = new MemberAccess("localPosition.x", typeof(float),
				() => p_target.localPosition.x,
				v => { Vector3 p = p_target.localPosition; p.x = (float)v; p_target.localPosition = p; });
			return new Tweener(p_target, p_duration, x, p_endValue);
		}

		public static Tweener DOLocalMoveY(this Transform p_target, float p_endValue, float p_duration)
		{
			MemberAccess y = new MemberAccess("localPosition.y", typeof(float),
				() => p_target.localPosition.y,
				v => { Vector3 p = p_target.localPosition; p.y = (float)v; p_target.localPosition = p; });
			return new Tweener(p_target, p_duration, y, p_endValue);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T p_tween, Ease p_ease) where T : Tween
		{
			p_tween.SetEase(p_ease);
			return p_tween;
		}

		public static T SetDelay<T>(this T p_tween, float p_delay) where T : Tween
		{
			p_tween.SetDelay(p_delay);
			return p_tween;
		}

		public static T OnComplete<T>(this T p_tween, TweenCallback p_action) where T : Tween
		{
			p_tween.SetOnComplete(p_action);
			return p_tween;
		}

		/// <summary>Adds the tween at the end of the sequence.</summary>
		public static Sequence Append(this Sequence p_sequence, Tween p_tween)
		{
			Tweener tweener = p_tween as Tweener;
			if (tweener != null) p_sequence.core.Append(tweener.core);
			return p_sequence;
		}
	}
}
