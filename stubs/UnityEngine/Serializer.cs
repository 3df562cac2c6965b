// Stand-in for the Unity engine (a host program that can't be had here): serialized fields (defaults as Unity's loader leaves them, copies for Instantiate, blank placeholders for scenes and prefabs built from the code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serializer
	{
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		// Public or [SerializeField] instance fields, not readonly, not [NonSerialized], of a type Unity serializes.
		internal static FieldInfo[] Fields(Type type)
		{
			if (s_fields.TryGetValue(type, out FieldInfo[] r)) return r;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!Serializable(f.FieldType, 0)) continue;
					list.Add(f);
				}
			}
			r = list.ToArray();
			s_fields[type] = r;
			return r;
		}

		static bool Serializable(Type t, int depth)
		{
			if (depth > 2) return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType(), depth + 1) && !t.GetElementType().IsArray;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], depth + 1);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsPlainClass(Type t)
		{
			return t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t)
				&& !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
		}

		static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			catch (TargetInvocationException) { return null; }
		}

		// Unity's loader leaves no serialized string, array, list or plain serializable object null.
		internal static void InitDefaults(object obj, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				if (f.GetValue(obj) != null || f.FieldType.IsValueType) continue;
				Type t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (IsPlainClass(t) && !Recursive(t, obj.GetType()))
				{
					v = New(t);
					if (v != null) InitDefaults(v, depth + 1);
				}
				if (v != null) f.SetValue(obj, v);
			}
		}

		static bool Recursive(Type field, Type holder) { return field == holder || field.IsAssignableFrom(holder); }

		// Copies the serialized fields of src into dst (same type), pointing references inside the copied tree at their copies.
		internal static void Copy(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = CloneValue(f.GetValue(src), map, 0, out bool keep);
				if (!keep) f.SetValue(dst, v);
			}
		}

		// The engine's own components keep their state in private fields: copy the plain ones (values, object references, arrays).
		internal static void CopyBuiltIn(Component src, Object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (f.IsInitOnly || !(ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft.IsValueType || ft.IsArray || typeof(Object).IsAssignableFrom(ft))) continue;
					object v = f.GetValue(src);
					if (v is Array a) v = a.Clone();
					if (v is Object o && map.TryGetValue(o, out Object m)) v = m;
					f.SetValue(dst, v);
				}
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth, out bool keep)
		{
			keep = false;
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (depth > 7) { keep = true; return null; }
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth + 1, out bool _), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CloneValue(e, map, depth + 1, out bool _));
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
			{
				object n = New(t);
				if (n == null) { keep = true; return null; }
				foreach (FieldInfo f in Fields(t))
				{
					object fv = CloneValue(f.GetValue(v), map, depth + 1, out bool k);
					if (!k) f.SetValue(n, fv);
				}
				return n;
			}
			keep = true;
			return null;
		}

		// Null serialized fields of a GameObject or Component type get a blank child named after the field carrying that component; of a ScriptableObject type, a blank asset.
		internal static void FillPlaceholders(Component holder, int levels) { FillPlaceholders(holder, holder.m_gameObject, levels); }

		static void FillPlaceholders(object holder, GameObject go, int levels)
		{
			if (levels <= 0) return;
			foreach (FieldInfo f in Fields(holder.GetType()))
			{
				Type t = f.FieldType;
				// Missing art or data assets (a ScriptableObject the prefab named) are blank ones of that type.
				if (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract && f.GetValue(holder) == null) { f.SetValue(holder, Engine.CreateAsset(t, f.Name)); continue; }
				object cur = f.GetValue(holder);
				// A serialized plain class's own object fields: blank children under one named after it.
				if (IsPlainClass(t) && cur != null)
				{
					GameObject sub = new GameObject(f.Name, true);
					sub.m_transform.SetParent(go.m_transform, false);
					FillPlaceholders(cur, sub, levels - 1);
					if (sub.m_transform.childCount == 0) Engine.DestroyImmediate(sub);
					continue;
				}
				if (!(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))) continue;
				if (cur != null) continue;
				// A field of the type that a holder above carries points back at it (a prefab can't hold itself again).
				Component up = null;
				for (Transform a = go.m_transform; a != null && up == null && typeof(MonoBehaviour).IsAssignableFrom(t); a = a.m_parent) up = a.m_gameObject.GetComponent(t);
				if (up != null && up.GetType() == t) { f.SetValue(holder, up); continue; }
				Type make = t;
				if (t.IsAbstract) make = t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(MeshRenderer) : null;
				if (make == null || make.ContainsGenericParameters) continue;
				GameObject child = new GameObject(f.Name, true);
				child.m_transform.SetParent(go.m_transform, false);
				if (t == typeof(GameObject)) { f.SetValue(holder, child); continue; }
				Component c = make == typeof(Transform) ? child.m_transform : Engine.AddComponent(child, make, false);
				if (c == null) continue;
				f.SetValue(holder, c);
				if (!(c is Transform)) FillPlaceholders(c, levels - 1);
			}
		}
	}
}
