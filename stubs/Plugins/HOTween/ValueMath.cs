// Stand-in for HOTween (outside code that can't be had here): blending and converting the value types a tween moves.
using System;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	/// <summary>
	/// Blends, adds and converts numbers, vectors, colours, rotations and rects. The blend factor
	/// is not clamped, so overshooting eases (Back, Elastic) go past the end and come back.
	/// </summary>
	internal static class ValueMath
	{
		public static bool IsNumber(object p_value)
		{
			return p_value is float || p_value is double || p_value is int || p_value is long
				|| p_value is short || p_value is byte || p_value is uint || p_value is ulong
				|| p_value is ushort || p_value is sbyte || p_value is decimal;
		}

		static bool IsNumberType(Type p_type)
		{
			return p_type == typeof(float) || p_type == typeof(double) || p_type == typeof(int) || p_type == typeof(long)
				|| p_type == typeof(short) || p_type == typeof(byte) || p_type == typeof(uint) || p_type == typeof(ulong)
				|| p_type == typeof(ushort) || p_type == typeof(sbyte) || p_type == typeof(decimal);
		}

		public static bool CanBlend(object p_value)
		{
			return IsNumber(p_value) || p_value is Vector2 || p_value is Vector3 || p_value is Vector4
				|| p_value is Color || p_value is Quaternion || p_value is Rect;
		}

		/// <summary>The value as the member's type: numbers convert (whole types round), vectors widen or narrow, euler angles turn.</summary>
		public static object ConvertTo(object p_value, Type p_type)
		{
			if (p_value == null || p_type == null || p_type.IsInstanceOfType(p_value)) return p_value;
			if (IsNumber(p_value) && IsNumberType(p_type)) {
				double d = Convert.ToDouble(p_value);
				if (p_type != typeof(float) && p_type != typeof(double) && p_type != typeof(decimal)) {
					d = Math.Round(d, MidpointRounding.AwayFromZero);
				}
				return Convert.ChangeType(d, p_type);
			}
			if (p_value is Vector2 && p_type == typeof(Vector3)) {
				Vector2 v = (Vector2)p_value;
				return new Vector3(v.x, v.y, 0f);
			}
			// A rotation's end given as a Vector3 is its euler angles, as HOTween's quaternion plugin takes it.
			if (p_value is Vector3 && p_type == typeof(Quaternion)) return Quaternion.Euler((Vector3)p_value);
			if (p_value is Vector3 && p_type == typeof(Vector2)) {
				Vector3 v = (Vector3)p_value;
				return new Vector2(v.x, v.y);
			}
			return p_value;
		}

		/// <summary>From a toward b by f (0 gives a, 1 gives b).</summary>
		public static object Blend(object a, object b, float f)
		{
			if (IsNumber(a) && IsNumber(b)) {
				double da = Convert.ToDouble(a);
				double db = Convert.ToDouble(b);
				return da + (db - da) * f;
			}
			if (a is Vector3 && b is Vector3) {
				Vector3 va = (Vector3)a, vb = (Vector3)b;
				return new Vector3(va.x + (vb.x - va.x) * f, va.y + (vb.y - va.y) * f, va.z + (vb.z - va.z) * f);
			}
			if (a is Vector2 && b is Vector2) {
				Vector2 va = (Vector2)a, vb = (Vector2)b;
				return new Vector2(va.x + (vb.x - va.x) * f, va.y + (vb.y - va.y) * f);
			}
			if (a is Vector4 && b is Vector4) {
				Vector4 va = (Vector4)a, vb = (Vector4)b;
				return new Vector4(va.x + (vb.x - va.x) * f, va.y + (vb.y - va.y) * f, va.z + (vb.z - va.z) * f, va.w + (vb.w - va.w) * f);
			}
			if (a is Color && b is Color) {
				Color ca = (Color)a, cb = (Color)b;
				return new Color(ca.r + (cb.r - ca.r) * f, ca.g + (cb.g - ca.g) * f, ca.b + (cb.b - ca.b) * f, ca.a + (cb.a - ca.a) * f);
			}
			if (a is Rect && b is Rect) {
				Rect ra = (Rect)a, rb = (Rect)b;
				return new Rect(ra.x + (rb.x - ra.x) * f, ra.y + (rb.y - ra.y) * f,
					ra.width + (rb.width - ra.width) * f, ra.height + (rb.height - ra.height) * f);
			}
			if (a is Quaternion && b is Quaternion) {
				Quaternion qa = (Quaternion)a, qb = (Quaternion)b;
				// The shorter way round: flip the end if the two point apart.
				float dot = qa.x * qb.x + qa.y * qb.y + qa.z * qb.z + qa.w * qb.w;
				float sign = dot < 0f ? -1f : 1f;
				float x = qa.x + (qb.x * sign - qa.x) * f;
				float y = qa.y + (qb.y * sign - qa.y) * f;
				float z = qa.z + (qb.z * sign - qa.z) * f;
				float w = qa.w + (qb.w * sign - qa.w) * f;
				float len = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
				if (len < 1e-6f) return qb;
				return new Quaternion(x / len, y / len, z / len, w / len);
			}
			return f >= 1f ? b : a;
		}

		/// <summary>a + b, for relative tweens.</summary>
		public static object Add(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a) + Convert.ToDouble(b);
			if (a is Vector3 && b is Vector3) return (Vector3)a + (Vector3)b;
			if (a is Vector3 && b is Vector2) return (Vector3)a + (Vector3)(Vector2)b;
			if (a is Vector2 && b is Vector2) return (Vector2)a + (Vector2)b;
			if (a is Vector4 && b is Vector4) return (Vector4)a + (Vector4)b;
			if (a is Color && b is Color) return (Color)a + (Color)b;
			if (a is Quaternion && b is Quaternion) return (Quaternion)a * (Quaternion)b;
			if (a is Rect && b is Rect) {
				Rect ra = (Rect)a, rb = (Rect)b;
				return new Rect(ra.x + rb.x, ra.y + rb.y, ra.width + rb.width, ra.height + rb.height);
			}
			return b;
		}
	}
}
