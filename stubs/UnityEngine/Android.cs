// Stand-in for the Unity engine (a host program that can't be had here): the Java bridge; each call goes to the Device stand-in (AndroidDevice.JavaVM in the Plugins assembly).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
		public AndroidJavaException(string message, Exception inner) : base(message, inner) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal Type m_type;
		internal object m_instance;

		internal AndroidJavaObject() { }
		internal AndroidJavaObject(object instance) { m_instance = instance; m_type = instance.GetType(); }
		public AndroidJavaObject(string className, params object[] args)
		{
			m_type = FindClass(className);
			try { m_instance = Activator.CreateInstance(m_type, Unwrap(args ?? new object[0])); }
			catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException?.Message ?? e.Message, e.InnerException); }
			catch (MissingMethodException e) { throw new AndroidJavaException("No constructor of " + className + " takes " + (args ?? new object[0]).Length + " arguments", e); }
		}

		internal static Type FindClass(string javaClassName)
		{
			Type vm = Type.GetType("AndroidDevice.JavaVM, Plugins");
			if (vm == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + javaClassName + " (no Java VM here)");
			MethodInfo find = vm.GetMethod("FindClass", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
			Type t = find != null ? (Type)find.Invoke(null, new object[] { javaClassName }) : null;
			if (t == null) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + javaClassName);
			return t;
		}

		static object[] Unwrap(object[] args)
		{
			return args.Select(a => a is AndroidJavaObject j ? j.m_instance : a).ToArray();
		}

		static object Result(object value, Type asked)
		{
			if (asked == typeof(AndroidJavaObject) || asked == typeof(AndroidJavaClass))
				return value == null ? null : value is AndroidJavaObject j ? j : new AndroidJavaObject(value);
			if (value == null) return asked.IsValueType ? Activator.CreateInstance(asked) : null;
			if (asked.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, asked, System.Globalization.CultureInfo.InvariantCulture);
		}

		object CallOn(object target, bool isStatic, string methodName, object[] args)
		{
			args = Unwrap(args ?? new object[0]);
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			// Unity picks the Java method by a signature built from the argument types. Here the
			// first public method with that name and argument count wins, so overloads with the
			// same number of parameters can't be told apart.
			MethodInfo m = m_type.GetMethods(flags).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName + " (" + args.Length + " arguments) in " + m_type.Name);
			ParameterInfo[] ps = m.GetParameters();
			for (int i = 0; i < args.Length; i++)
				if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]) && args[i] is IConvertible)
					args[i] = Convert.ChangeType(args[i], ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
			try { return m.Invoke(isStatic ? null : target, args); }
			catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException?.Message ?? e.Message, e.InnerException); }
		}

		object GetOn(object target, bool isStatic, string fieldName)
		{
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			FieldInfo f = m_type.GetField(fieldName, flags);
			if (f != null) return f.GetValue(isStatic ? null : target);
			PropertyInfo p = m_type.GetProperty(fieldName, flags);
			if (p != null) return p.GetValue(isStatic ? null : target);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName + " in " + m_type.Name);
		}

		void SetOn(object target, bool isStatic, string fieldName, object value)
		{
			if (value is AndroidJavaObject j) value = j.m_instance;
			BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			FieldInfo f = m_type.GetField(fieldName, flags);
			if (f != null) { f.SetValue(isStatic ? null : target, Result(value, f.FieldType)); return; }
			PropertyInfo p = m_type.GetProperty(fieldName, flags);
			if (p != null) { p.SetValue(isStatic ? null : target, Result(value, p.PropertyType)); return; }
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName + " in " + m_type.Name);
		}

		public void Call(string methodName, params object[] args) { CallOn(m_instance, false, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Result(CallOn(m_instance, false, methodName, args), typeof(T)); }
		public void CallStatic(string methodName, params object[] args) { CallOn(null, true, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Result(CallOn(null, true, methodName, args), typeof(T)); }
		public T Get<T>(string fieldName) { return (T)Result(GetOn(m_instance, false, fieldName), typeof(T)); }
		public void Set<T>(string fieldName, T val) { SetOn(m_instance, false, fieldName, val); }
		public T GetStatic<T>(string fieldName) { return (T)Result(GetOn(null, true, fieldName), typeof(T)); }
		public void SetStatic<T>(string fieldName, T val) { SetOn(null, true, fieldName, val); }
		/// <summary>
		/// Unity returns the JNI reference here, but this stub always gives IntPtr.Zero, and
		/// Dispose releases nothing.
		/// </summary>
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { m_type = FindClass(className); }
		/// <summary>
		/// This always gives IntPtr.Zero, unlike Unity, which gives the JNI class reference.
		/// </summary>
		public IntPtr GetRawClass() { return IntPtr.Zero; }
	}
}
