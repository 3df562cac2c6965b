// Stand-in for HOTween (outside code that can't be had here): the ease curves (also used by the DOTween and iTween stand-ins).
using System;

namespace Holoville.HOTween.Core.Easing
{
	/// <summary>
	/// Ease curves as functions of (time, start, change, duration, overshoot or amplitude, period).
	/// Each family is written once as its "in" curve f(x) on 0..1; "out" is 1 - f(1 - x) and
	/// "in-out" runs the "in" curve over the first half and the "out" curve over the second.
	/// </summary>
	public static class EaseCurves
	{
		internal enum Family { Linear, Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Back, Elastic }
		internal enum Mode { In, Out, InOut }

		/// <summary>Overshoot of the Back curves when none is given.</summary>
		public const float DefaultOvershoot = 1.70158f;

		public static TweenDelegate.EaseFunc Get(EaseType p_easeType)
		{
			switch (p_easeType) {
			case EaseType.EaseInSine: return Get(Family.Sine, Mode.In);
			case EaseType.EaseOutSine: return Get(Family.Sine, Mode.Out);
			case EaseType.EaseInOutSine: return Get(Family.Sine, Mode.InOut);
			case EaseType.EaseOutQuad: return Get(Family.Quad, Mode.Out);
			case EaseType.EaseInCubic: return Get(Family.Cubic, Mode.In);
			case EaseType.EaseOutCubic: return Get(Family.Cubic, Mode.Out);
			case EaseType.EaseInOutCubic: return Get(Family.Cubic, Mode.InOut);
			case EaseType.EaseOutQuart: return Get(Family.Quart, Mode.Out);
			case EaseType.EaseInOutQuart: return Get(Family.Quart, Mode.InOut);
			case EaseType.EaseInQuint: return Get(Family.Quint, Mode.In);
			case EaseType.EaseOutQuint: return Get(Family.Quint, Mode.Out);
			case EaseType.EaseInExpo: return Get(Family.Expo, Mode.In);
			case EaseType.EaseOutExpo: return Get(Family.Expo, Mode.Out);
			case EaseType.EaseInOutExpo: return Get(Family.Expo, Mode.InOut);
			case EaseType.EaseInCirc: return Get(Family.Circ, Mode.In);
			case EaseType.EaseOutCirc: return Get(Family.Circ, Mode.Out);
			case EaseType.EaseInBack: return Get(Family.Back, Mode.In);
			case EaseType.EaseOutBack: return Get(Family.Back, Mode.Out);
			case EaseType.EaseInOutBack: return Get(Family.Back, Mode.InOut);
			case EaseType.EaseOutElastic: return Get(Family.Elastic, Mode.Out);
			default: return Get(Family.Linear, Mode.In);
			}
		}

		internal static TweenDelegate.EaseFunc Get(Family p_family, Mode p_mode)
		{
			if (p_family == Family.Elastic) {
				return ElasticOut;
			}
			return (t, b, c, d, s, p) => {
				if (d <= 0f || t >= d) return b + c;
				if (t <= 0f) return b;
				float x = t / d;
				float y;
				switch (p_mode) {
				case Mode.In:
					y = In(p_family, x, s);
					break;
				case Mode.Out:
					y = 1f - In(p_family, 1f - x, s);
					break;
				default:
					// The in-out Back curve overshoots each half by a wider factor, as is usual.
					float s2 = p_family == Family.Back ? s * 1.525f : s;
					y = x < 0.5f ? In(p_family, x * 2f, s2) * 0.5f : 1f - In(p_family, 2f - x * 2f, s2) * 0.5f;
					break;
				}
				return b + c * y;
			};
		}

		static float In(Family p_family, float x, float s)
		{
			switch (p_family) {
			case Family.Sine: return 1f - (float)Math.Cos(x * Math.PI / 2);
			case Family.Quad: return x * x;
			case Family.Cubic: return x * x * x;
			case Family.Quart: return x * x * x * x;
			case Family.Quint: return x * x * x * x * x;
			case Family.Expo: return x <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1));
			case Family.Circ: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - x * x));
			case Family.Back: return x * x * ((s + 1f) * x - s);
			default: return x;
			}
		}

		/// <summary>
		/// Springs past the end and settles. The amplitude is at least the change; the period
		/// defaults to 0.3 of the duration.
		/// </summary>
		static float ElasticOut(float t, float b, float c, float d, float a, float p)
		{
			if (d <= 0f || t >= d) return b + c;
			if (t <= 0f) return b;
			float x = t / d;
			if (p <= 0f) p = d * 0.3f;
			float s;
			if (a == 0f || a < Math.Abs(c)) {
				a = c;
				s = p / 4f;
			} else {
				s = p / (2f * (float)Math.PI) * (float)Math.Asin(c / a);
			}
			return a * (float)Math.Pow(2, -10 * x) * (float)Math.Sin((x * d - s) * (2 * Math.PI) / p) + c + b;
		}
	}
}
