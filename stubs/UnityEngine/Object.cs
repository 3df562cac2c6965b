// Stand-in for the Unity engine (a host program that can't be had here): the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_id;
		internal bool m_destroyed;
		internal string m_name = "";

		public Object()
		{
			// IDs count up from 1 for every object, unlike Unity, which gives objects made at run
			// time negative IDs.
			m_id = ++s_nextId;
			if (!(this is GameObject) && !(this is Component)) Engine.TrackAsset(this);
		}

		internal void Check()
		{
			if (m_destroyed)
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
		}

		internal virtual string NameCore { get { return m_name; } set { m_name = value; } }
		public string name { get { Check(); return NameCore; } set { Check(); NameCore = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return m_id; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other)
		{
			if (other == null) return m_destroyed;
			Object o = other as Object;
			return (object)o != null && this == o;
		}
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return m_destroyed ? "null" : NameCore + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyImmediate(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored and assets are destroyed either way, unlike Unity,
		/// which refuses to destroy an asset unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyImmediate(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) { return Engine.Instantiate(original, parent, worldPositionStays); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Engine.Instantiate(original, null, false);
			Transform t = o is GameObject g ? g.transform : o is Component c ? c.transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Instantiate(original, parent, worldPositionStays); }

		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type, false).ToArray(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal SceneManagement.SceneData m_scene;
		internal bool m_dontDestroy;
		int m_layer;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			m_name = name ?? "";
			m_isAsset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public Transform transform { get { Check(); return m_transform; } }
		public GameObject gameObject { get { Check(); return this; } }
		/// <summary>
		/// Any int is accepted as a layer here, unlike Unity, which rejects values outside 0 to 31
		/// with an error.
		/// </summary>
		public int layer { get { Check(); return m_layer; } set { Check(); m_layer = value; } }
		/// <summary>
		/// Any string is stored as the tag and null becomes "Untagged", unlike Unity, which throws
		/// a UnityException for a tag not defined in the project.
		/// </summary>
		public string tag { get { Check(); return m_tag; } set { Check(); m_tag = value ?? "Untagged"; } }
		/// <summary>
		/// This is a plain string comparison, so an undefined tag just gives false, unlike Unity,
		/// which also logs an error for an undefined tag.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }
		public SceneManagement.Scene scene { get { Check(); return new SceneManagement.Scene(Engine.SceneOf(this)); } }
		public bool activeSelf { get { Check(); return m_activeSelf; } }
		public bool activeInHierarchy { get { Check(); return ActiveInHierarchy; } }
		internal bool ActiveInHierarchy
		{
			get
			{
				if (m_isAsset || m_destroyed) return false;
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			Check();
			if (m_activeSelf == value) return;
			if (value)
			{
				m_activeSelf = true;
				if (ActiveInHierarchy) Engine.Activate(this);
			}
			else
			{
				List<GameObject> was = ActiveInHierarchy ? Engine.ActiveSubtree(this) : null;
				m_activeSelf = false;
				if (was != null) Engine.Deactivate(was);
			}
		}

		public Component GetComponent(Type type)
		{
			Check();
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			Check();
			foreach (Component c in m_components) if (!c.m_destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			Check();
			List<Component> r = new List<Component>();
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponents<T>()
		{
			Check();
			List<T> r = new List<T>();
			foreach (Component c in m_components) if (!c.m_destroyed && c is T t) r.Add(t);
			return r.ToArray();
		}
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Check();
			if (!includeInactive && !ActiveInHierarchy) return null;
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			foreach (Transform child in m_transform.m_children)
			{
				Component c = child.m_gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			Check();
			List<T> r = new List<T>();
			CollectInChildren(r, includeInactive);
			return r.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			Check();
			List<Component> r = new List<Component>();
			foreach (Component c in GetComponentsInChildren<Component>(includeInactive)) if (type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		internal void CollectInChildren<T>(List<T> r, bool includeInactive)
		{
			if (!includeInactive && !ActiveInHierarchy) return;
			foreach (Component c in m_components) if (!c.m_destroyed && c is T t) r.Add(t);
			foreach (Transform child in m_transform.m_children) child.m_gameObject.CollectInChildren(r, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			Check();
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (t.m_gameObject.ActiveInHierarchy)
					foreach (Component c in t.m_gameObject.m_components) if (!c.m_destroyed && c is T r) return r;
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { Check(); return Engine.AddComponent(this, componentType, true); }

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, options, false); }
		public void BroadcastMessage(string methodName) { Engine.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object parameter) { Engine.SendMessage(this, methodName, parameter, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, options, true); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.SendMessage(this, methodName, parameter, options, true); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			// An undefined tag gives an empty array here, unlike Unity, which throws a
			// UnityException for a tag not defined in the project.
			foreach (GameObject g in Engine.LiveObjects()) if (g.ActiveInHierarchy && g.m_tag == tag) r.Add(g);
			return r.ToArray();
		}
		public static GameObject FindWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.LiveObjects())
			{
				if (!g.ActiveInHierarchy) continue;
				if (name.Contains("/"))
				{
					string path = name.TrimStart('/');
					string first = path.Split('/')[0];
					if (g.m_transform.m_parent == null && g.m_name == first)
					{
						Transform t = FindActive(g.m_transform, path.Split('/'), 1);
						if (t != null) return t.m_gameObject;
					}
				}
				else if (g.m_name == name) return g;
			}
			return null;
		}

		// The path's steps go through active objects only, so of two like-named siblings the active one is found.
		static Transform FindActive(Transform t, string[] parts, int i)
		{
			if (i == parts.Length) return t;
			foreach (Transform c in t.m_children)
			{
				Transform r = c.m_gameObject.m_name == parts[i] && c.m_gameObject.ActiveInHierarchy ? FindActive(c, parts, i + 1) : null;
				if (r != null) return r;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public Component() { m_gameObject = Engine.s_constructingFor; }

		internal override string NameCore
		{
			get { return m_gameObject != null ? m_gameObject.m_name : m_name; }
			set { if (m_gameObject != null) m_gameObject.m_name = value; else m_name = value; }
		}
		public GameObject gameObject { get { Check(); return m_gameObject; } }
		public Transform transform { get { Check(); return m_gameObject != null ? m_gameObject.transform : null; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { gameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { Check(); return m_enabled; }
			set
			{
				Check();
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled { get { Check(); return m_enabled && m_gameObject != null && m_gameObject.ActiveInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_onEnabledSent, m_started, m_startQueued;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			Check();
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.EngineLog(LogType.Error, "Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { if (routine != null) Engine.StopCoroutines(this, c => c.m_root == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Check(); Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Check(); Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return Engine.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
	}

	public class ScriptableObject : Object
	{
		public ScriptableObject() { }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Engine.CreateAsset(type, type.Name); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException() { }
		public MissingReferenceException(string message) : base(message) { }
	}

	public class MissingComponentException : Exception
	{
		public MissingComponentException(string message) : base(message) { }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[Flags]
	public enum HideFlags
	{
		None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
		DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
	}
}
