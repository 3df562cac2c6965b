// Stand-in for HOTween (outside code that can't be had here): reads and writes the tweened field or property.
using System;
using System.Reflection;

namespace Holoville.HOTween.Core
{
	/// <summary>
	/// Gets and sets one value of a tween's target: a field or property found by name, or a
	/// getter/setter pair given by code (the DOTween stand-in's shortcuts).
	/// </summary>
	internal sealed class MemberAccess
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		readonly Func<object> _get;
		readonly Action<object> _set;

		public readonly Type valueType;
		public readonly string name;

		public MemberAccess(string p_name, Type p_valueType, Func<object> p_get, Action<object> p_set)
		{
			name = p_name;
			valueType = p_valueType;
			_get = p_get;
			_set = p_set;
		}

		/// <summary>The field or property of that name on the target or its base types, or null.</summary>
		public static MemberAccess Find(object p_target, string p_name)
		{
			if (p_target == null || string.IsNullOrEmpty(p_name)) return null;
			for (Type type = p_target.GetType(); type != null; type = type.BaseType) {
				PropertyInfo property = type.GetProperty(p_name, Flags);
				if (property != null && property.GetIndexParameters().Length == 0 && property.CanRead && property.CanWrite) {
					return new MemberAccess(p_name, property.PropertyType,
						() => property.GetValue(p_target, null),
						v => property.SetValue(p_target, v, null));
				}
				FieldInfo field = type.GetField(p_name, Flags);
				if (field != null && !field.IsInitOnly) {
					return new MemberAccess(p_name, field.FieldType,
						() => field.GetValue(p_target),
						v => field.SetValue(p_target, v));
				}
			}
			return null;
		}

		public object Get()
		{
			return _get();
		}

		public void Set(object p_value)
		{
			_set(ValueMath.ConvertTo(p_value, valueType));
		}
	}
}
