// Stand-in for the Unity engine (a host program that can't be had here): the engine's insides (object registry, lifecycle, activation, messages, destroy, instantiate, serialized defaults, frame loop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		[ThreadStatic] internal static GameObject s_constructingFor;
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<WeakReference<Object>> s_assets = new List<WeakReference<Object>>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> s_delayedDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeTimer> s_invokes = new List<InvokeTimer>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_messages = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int s_frame;
		static float s_fixedAccum;
		static bool s_prune;

		class InvokeTimer { public MonoBehaviour owner; public string name; public float due; public float rate; public bool done; }

		// ---------------------------------------------------------------- registry

		internal static void Register(GameObject g)
		{
			s_objects.Add(g);
			if (!g.m_isAsset) g.m_scene = SceneData.Active;
		}

		internal static void TrackAsset(Object o)
		{
			s_assets.Add(new WeakReference<Object>(o));
			if (s_assets.Count % 1024 == 0) s_assets.RemoveAll(w => !w.TryGetTarget(out Object x) || x.m_destroyed);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject g in s_objects.ToArray()) if (!g.m_destroyed && !g.m_isAsset) yield return g;
		}

		internal static SceneData SceneOf(GameObject go)
		{
			Transform t = go.m_transform;
			while (t.m_parent != null) t = t.m_parent;
			return t.m_gameObject.m_scene;
		}

		internal static void SetAsset(GameObject go, bool asset)
		{
			go.m_isAsset = asset;
			foreach (Transform c in go.m_transform.m_children) SetAsset(c.m_gameObject, asset);
		}

		internal static List<Object> FindObjects(Type type, bool includeInactive)
		{
			List<Object> r = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
			{
				foreach (GameObject g in LiveObjects())
				{
					if (!includeInactive && !g.ActiveInHierarchy) continue;
					if (type.IsInstanceOfType(g)) r.Add(g);
					foreach (Component c in g.m_components)
						if (!c.m_destroyed && type.IsInstanceOfType(c)) r.Add(c);
				}
			}
			if (!typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
				foreach (WeakReference<Object> w in s_assets.ToArray())
					if (w.TryGetTarget(out Object o) && !o.m_destroyed && type.IsInstanceOfType(o)) r.Add(o);
			return r;
		}

		static readonly Dictionary<(string, Type), Type> s_types = new Dictionary<(string, Type), Type>();

		internal static Type FindType(string name, Type baseType)
		{
			if (s_types.TryGetValue((name, baseType), out Type known)) return known;
			Type best = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
				{
					if ((t.Name != name && t.FullName != name) || t.IsAbstract || t.IsGenericTypeDefinition || !baseType.IsAssignableFrom(t)) continue;
					if (best == null || (t.Namespace == null && best.Namespace != null)) best = t;
				}
			}
			if (best != null) s_types[(name, baseType)] = best;
			return best;
		}

		// ---------------------------------------------------------------- components and lifecycle

		internal static Component AddComponent(GameObject go, Type type, bool unused)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
			{
				Debug.EngineLog(LogType.Error, "AddComponent asking for invalid type " + (type != null ? type.Name : "null"));
				return null;
			}
			if (type == typeof(Transform)) return go.m_transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null)
						AddComponent(go, req.IsAbstract ? (req == typeof(Collider) ? typeof(BoxCollider) : null) : req, false);
			GameObject prev = s_constructingFor;
			s_constructingFor = go;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { Debug.EngineException(e.InnerException ?? e); return null; }
			finally { s_constructingFor = prev; }
			c.m_gameObject = go;
			go.m_components.Add(c);
			Serializer.InitDefaults(c, 0);
			if (c is MonoBehaviour mb)
			{
				s_behaviours.Add(mb);
				if (go.ActiveInHierarchy) AwakeAndEnable(mb);
			}
			return c;
		}

		static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				CallMessage(mb, "Awake");
			}
			if (!mb.m_destroyed && mb.m_enabled && !mb.m_onEnabledSent && mb.m_gameObject.ActiveInHierarchy)
			{
				mb.m_onEnabledSent = true;
				CallMessage(mb, "OnEnable");
				if (!mb.m_started && !mb.m_startQueued) { mb.m_startQueued = true; s_startQueue.Add(mb); }
			}
		}

		static void SendDisable(MonoBehaviour mb)
		{
			if (!mb.m_onEnabledSent) return;
			mb.m_onEnabledSent = false;
			CallMessage(mb, "OnDisable");
		}

		internal static List<GameObject> ActiveSubtree(GameObject go)
		{
			List<GameObject> r = new List<GameObject>();
			CollectActive(go, r);
			return r;
		}
		static void CollectActive(GameObject go, List<GameObject> r)
		{
			if (!go.m_activeSelf || go.m_destroyed) return;
			r.Add(go);
			foreach (Transform c in go.m_transform.m_children.ToArray()) CollectActive(c.m_gameObject, r);
		}
		static void CollectAll(GameObject go, List<GameObject> r)
		{
			r.Add(go);
			foreach (Transform c in go.m_transform.m_children) CollectAll(c.m_gameObject, r);
		}

		internal static void Activate(GameObject go)
		{
			foreach (GameObject g in ActiveSubtree(go))
			{
				if (g.m_destroyed || !g.ActiveInHierarchy) continue;
				foreach (Component c in g.m_components.ToArray())
				{
					if (c.m_destroyed) continue;
					if (c is MonoBehaviour mb) AwakeAndEnable(mb);
					else if (c is Animation an) an.OnActivated();
					else if (c is ParticleSystem ps) ps.OnActivated();
				}
			}
		}

		internal static void Deactivate(List<GameObject> objects)
		{
			foreach (GameObject g in objects)
			{
				if (g.m_destroyed) continue;
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_destroyed) SendDisable(mb);
			}
			HashSet<GameObject> set = new HashSet<GameObject>(objects);
			foreach (Coroutine co in s_coroutines) if (!co.m_done && set.Contains(co.m_owner.m_gameObject)) co.m_done = true;
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb.m_gameObject == null || !mb.m_gameObject.ActiveInHierarchy) return;
			if (mb.m_enabled) AwakeAndEnable(mb);
			else SendDisable(mb);
		}

		// ---------------------------------------------------------------- messages by name

		static MethodInfo FindMessage(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (s_messages.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition) { m = mi; break; }
			s_messages[key] = m;
			return m;
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> s_oneArg = new Dictionary<(Type, string), MethodInfo[]>();

		// A method of that name taking one argument that the value fits (the most derived first), else one taking none.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo none = FindMessage(type, name, 0);
			if (value == null && none != null) return none;
			if (!s_oneArg.TryGetValue((type, name), out MethodInfo[] ones))
			{
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length == 1 && !mi.IsGenericMethodDefinition) l.Add(mi);
				ones = l.ToArray();
				s_oneArg[(type, name)] = ones;
			}
			foreach (MethodInfo m in ones)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				if (value == null || pt.IsInstanceOfType(value)) return m;
			}
			return none;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object value, string what)
		{
			try
			{
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
				}
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e, mb, what); }
			catch (ArgumentException e) { ReportException(e, mb, what); }
			return null;
		}

		internal static void ReportException(Exception e, Object context, string what)
		{
			Debug.EngineException(e);
		}

		internal static void CallMessage(MonoBehaviour mb, string name, object value = null, int argc = 0)
		{
			MethodInfo m = FindMessage(mb.GetType(), name, argc);
			if (m == null) return;
			object r = Invoke(mb, m, value, mb.GetType().Name + "." + name);
			if (r is IEnumerator e && !mb.m_destroyed && mb.m_gameObject.ActiveInHierarchy) StartCoroutine(mb, e, null);
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options, bool broadcast)
		{
			go.Check();
			List<MonoBehaviour> targets = new List<MonoBehaviour>();
			if (broadcast) go.CollectInChildren(targets, go.ActiveInHierarchy ? false : true);
			else foreach (Component c in go.m_components) if (c is MonoBehaviour mb) targets.Add(mb);
			bool received = false;
			foreach (MonoBehaviour mb in targets)
			{
				if (mb.m_destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, value);
				if (m == null) continue;
				received = true;
				object r = Invoke(mb, m, value, mb.GetType().Name + "." + name);
				if (r is IEnumerator e && !mb.m_destroyed && mb.m_gameObject.ActiveInHierarchy) StartCoroutine(mb, e, null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.EngineLog(LogType.Error, "SendMessage " + name + " has no receiver!");
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			mb.Check();
			if (routine == null) { Debug.EngineLog(LogType.Error, "Coroutine couldn't be started: the routine is null"); return null; }
			if (mb.m_gameObject == null || !mb.m_gameObject.ActiveInHierarchy)
			{
				Debug.EngineLog(LogType.Error, "Coroutine couldn't be started because the the game object '" + mb.m_gameObject?.m_name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine, methodName);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (co.m_owner == mb && !co.m_done && which(co)) co.m_done = true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					ReportException(e, co.m_owner, "coroutine of " + co.m_owner.GetType().Name);
					co.m_done = true;
					return;
				}
				if (co.m_done) return;
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { Finished(co); return; }
					continue;
				}
				object y = top.Current;
				co.m_yieldFrame = s_frame;
				co.m_waitObj = null;
				if (y is WaitForSeconds ws) { co.m_wait = Coroutine.Wait.Seconds; co.m_until = Time.time + ws.m_Seconds; return; }
				if (y is WaitForEndOfFrame) { co.m_wait = Coroutine.Wait.EndOfFrame; return; }
				if (y is WaitForFixedUpdate) { co.m_wait = Coroutine.Wait.Fixed; return; }
				if (y is Coroutine other)
				{
					if (other.m_done) continue;
					co.m_wait = Coroutine.Wait.Other; co.m_waitObj = other; return;
				}
				if (y is AsyncOperation op)
				{
					if (op.isDone) continue;
					co.m_wait = Coroutine.Wait.Async; co.m_waitObj = op; return;
				}
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = Coroutine.Wait.NextFrame;
				return;
			}
		}

		// A coroutine waiting on one that just ended goes on at once, as in Unity.
		static void Finished(Coroutine co)
		{
			co.m_done = true;
			foreach (Coroutine w in s_coroutines.ToArray())
				if (!w.m_done && w.m_wait == Coroutine.Wait.Other && w.m_waitObj == co && !w.m_owner.m_destroyed && w.m_owner.m_gameObject.ActiveInHierarchy)
					Advance(w);
		}

		enum Phase { Fixed, Normal, EndOfFrame }

		static void RunCoroutines(Phase phase)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				MonoBehaviour o = co.m_owner;
				if (o.m_destroyed || o.m_gameObject == null || !o.m_gameObject.ActiveInHierarchy) { co.m_done = true; continue; }
				bool later = s_frame > co.m_yieldFrame, ready;
				switch (co.m_wait)
				{
					case Coroutine.Wait.NextFrame: ready = phase == Phase.Normal && later; break;
					case Coroutine.Wait.Seconds: ready = phase == Phase.Normal && later && Time.time >= co.m_until; break;
					case Coroutine.Wait.EndOfFrame: ready = phase == Phase.EndOfFrame; break;
					case Coroutine.Wait.Fixed: ready = phase == Phase.Fixed && later; break;
					case Coroutine.Wait.Other: ready = phase == Phase.Normal && ((Coroutine)co.m_waitObj).m_done; break;
					default: ready = phase == Phase.Normal && ((AsyncOperation)co.m_waitObj).isDone; break;
				}
				if (ready) Advance(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---------------------------------------------------------------- Invoke

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
		{
			s_invokes.Add(new InvokeTimer { owner = mb, name = name, due = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			foreach (InvokeTimer t in s_invokes) if (t.owner == (object)mb && (name == null || t.name == name)) t.done = true;
		}
		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			foreach (InvokeTimer t in s_invokes) if (!t.done && t.owner == (object)mb && (name == null || t.name == name)) return true;
			return false;
		}
		static void RunInvokes()
		{
			foreach (InvokeTimer t in s_invokes.ToArray())
			{
				if (t.done) continue;
				if (t.owner.m_destroyed) { t.done = true; continue; }
				if (Time.time < t.due) continue;
				if (t.rate > 0f) t.due += t.rate; else t.done = true;
				MethodInfo m = FindMessage(t.owner.GetType(), t.name, 0);
				if (m == null) { Debug.EngineLog(LogType.Error, "Trying to Invoke method: " + t.owner.GetType().Name + "." + t.name + " couldn't be called."); continue; }
				Invoke(t.owner, m, null, t.owner.GetType().Name + "." + t.name);
			}
			s_invokes.RemoveAll(t => t.done);
		}

		// ---------------------------------------------------------------- destroy

		internal static void Destroy(Object o)
		{
			if ((object)o == null || o.m_destroyed) return;
			if (o is Transform) { Debug.EngineLog(LogType.Error, "Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			// Any other Object is marked destroyed at once here, while Unity delays every Destroy
			// until after the current Update loop.
			if (o is GameObject || o is Component) { if (!s_destroyQueue.Contains(o)) s_destroyQueue.Add(o); }
			else o.m_destroyed = true;
		}

		internal static void DestroyLater(Object o, float t)
		{
			if (t <= 0f) Destroy(o);
			else s_delayedDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyImmediate(Object o)
		{
			if ((object)o == null || o.m_destroyed) return;
			if (o is GameObject g) DestroyGameObject(g);
			else if (o is Transform t) Debug.EngineLog(LogType.Error, "Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.m_gameObject.ActiveInHierarchy) SendDisable(mb);
					if (mb.m_awoken) CallMessage(mb, "OnDestroy");
					StopCoroutines(mb, x => true);
					CancelInvoke(mb, null);
				}
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
				s_prune = true;
			}
			else o.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject g)
		{
			if (g.ActiveInHierarchy) Deactivate(ActiveSubtree(g));
			List<GameObject> all = new List<GameObject>();
			CollectAll(g, all);
			foreach (GameObject s in all)
				foreach (Component c in s.m_components.ToArray())
					if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) CallMessage(mb, "OnDestroy");
			if (g.m_destroyed) return;
			Transform p = g.m_transform.m_parent;
			if (p != null) p.m_children.Remove(g.m_transform);
			foreach (GameObject s in all)
			{
				s.m_destroyed = true;
				foreach (Component c in s.m_components) c.m_destroyed = true;
			}
			foreach (Coroutine co in s_coroutines) if (co.m_owner.m_destroyed) co.m_done = true;
			foreach (InvokeTimer t in s_invokes) if (t.owner.m_destroyed) t.done = true;
			s_prune = true;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.m_gameObject;
			if (g == null || g.m_destroyed) return;
			Transform root = g.m_transform;
			while (root.m_parent != null) root = root.m_parent;
			root.m_gameObject.m_scene = SceneData.DontDestroy;
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			if ((object)original == null || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.m_gameObject;
			if (srcGo == null) return CloneAsset(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(srcGo, map);
			clone.m_name = srcGo.m_name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map.ToArray())
				if (kv.Key is Component sc && !(sc is Transform))
				{
					if (sc.GetType().Assembly == typeof(Engine).Assembly) Serializer.CopyBuiltIn(sc, kv.Value, map);
					else Serializer.Copy(sc, kv.Value, map);
				}
			clone.m_scene = SceneData.Active;
			if (parent == null)
			{
				clone.m_transform.localPosition = srcGo.m_transform.position;
				clone.m_transform.localRotation = srcGo.m_transform.rotation;
			}
			else
			{
				Transform ct = clone.m_transform, st = srcGo.m_transform;
				Vector3 wp = st.position; Quaternion wr = st.rotation; Vector3 ws = st.lossyScale;
				ct.m_parent = parent;
				parent.m_children.Add(ct);
				if (worldPositionStays)
				{
					ct.position = wp; ct.rotation = wr;
					Vector3 ps = parent.lossyScale;
					ct.localScale = new Vector3(ps.x != 0f ? ws.x / ps.x : ws.x, ps.y != 0f ? ws.y / ps.y : ws.y, ps.z != 0f ? ws.z / ps.z : ws.z);
				}
			}
			SetAsset(clone, parent != null && parent.m_gameObject.m_isAsset);
			foreach (Object o in map.Values) if (o is MonoBehaviour mb) s_behaviours.Add(mb);
			if (clone.ActiveInHierarchy) Activate(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.m_name, true);
			g.m_activeSelf = src.m_activeSelf;
			g.layer = src.layer;
			g.tag = src.tag;
			map[src] = g;
			Transform st = src.m_transform, gt = g.m_transform;
			map[st] = gt;
			gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				GameObject prev = s_constructingFor;
				s_constructingFor = g;
				Component n;
				try { n = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (TargetInvocationException e) { Debug.EngineException(e.InnerException ?? e); continue; }
				finally { s_constructingFor = prev; }
				n.m_gameObject = g;
				if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
				g.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_children)
			{
				GameObject cg = CloneTree(child.m_gameObject, map);
				cg.m_transform.m_parent = gt;
				gt.m_children.Add(cg.m_transform);
			}
			return g;
		}

		static Object CloneAsset(Object original)
		{
			Object n = CreateAsset(original.GetType(), original.m_name + "(Clone)");
			Serializer.Copy(original, n, new Dictionary<Object, Object>());
			if (original is Material om) ((Material)n).CopyFrom(om);
			return n;
		}

		internal static Object CreateAsset(Type type, string name)
		{
			Object o;
			try { o = (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); TrackAsset(o); }
			o.m_name = name;
			Serializer.InitDefaults(o, 0);
			return o;
		}

		// A root GameObject named `name` carrying component `type` (when there is one), its null serialized
		// object fields filled with blank placeholder children; kept as an asset (inactive, in no scene).
		internal static GameObject BuildFromType(string name, Type type)
		{
			GameObject go = new GameObject(name, true);
			if (type != null)
			{
				Component c = AddComponent(go, type, false);
				if (c != null) Serializer.FillPlaceholders(c, 4);
			}
			return go;
		}

		internal static void MakeLive(GameObject go, SceneData scene)
		{
			go.m_scene = scene;
			SetAsset(go, false);
			List<GameObject> all = new List<GameObject>();
			CollectAll(go, all);
			if (go.ActiveInHierarchy) Activate(go);
		}

		// ---------------------------------------------------------------- the frame

		internal static void Step(float dt)
		{
			s_frame++;
			// A frame lasts exactly the dt the caller passes, and nothing here measures real time:
			// ten calls to Step(0.1f) bring Time.time to 1 however long they actually took.
			Time.Advance(dt);
			Input.BeginFrame();
			EngineHost.DeliverNativeMessages();
			SceneManager.ProcessPending();
			foreach (KeyValuePair<Object, float> kv in s_delayedDestroys.ToArray())
				if (Time.time >= kv.Value) { Destroy(kv.Key); s_delayedDestroys.Remove(kv); }
			RunStarts();
			// FixedUpdate runs once per fixedDeltaTime of game time gone by (at most a few times a frame).
			s_fixedAccum += Time.deltaTime;
			// Catch-up is capped at 8 fixed steps a frame, and any leftover time above one step is
			// then dropped, whereas Unity limits catch-up through Time.maximumDeltaTime; with
			// fixedDeltaTime 0.02 and a 0.5 s frame, FixedUpdate runs 8 times (0.16 s) and the
			// remaining 0.34 s is discarded.
			for (int i = 0; i < 8 && Time.fixedDeltaTime > 0f && s_fixedAccum >= Time.fixedDeltaTime; i++)
			{
				s_fixedAccum -= Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				RunCoroutines(Phase.Fixed);
			}
			if (s_fixedAccum > Time.fixedDeltaTime) s_fixedAccum = 0f;
			CallAll("Update");
			// Trigger callbacks are sent once per frame here, after Update, whereas Unity sends
			// them during each fixed physics step, before Update.
			Collider2D.SendTriggers();
			Animation.SampleAll();
			RunInvokes();
			RunCoroutines(Phase.Normal);
			CallAll("LateUpdate");
			ProcessDestroyQueue();
			RunCoroutines(Phase.EndOfFrame);
			ProcessDestroyQueue();
			Input.EndFrame();
			Prune();
		}

		// Destroy takes effect after the frame's updates, before its end (rendering and WaitForEndOfFrame).
		static void ProcessDestroyQueue()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object[] work = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in work) DestroyImmediate(o);
			}
		}

		static void RunStarts()
		{
			MonoBehaviour[] queue = s_startQueue.ToArray();
			s_startQueue.Clear();
			foreach (MonoBehaviour mb in queue)
			{
				mb.m_startQueued = false;
				if (mb.m_destroyed || mb.m_started || !mb.m_enabled || !mb.m_gameObject.ActiveInHierarchy) continue;
				mb.m_started = true;
				CallMessage(mb, "Start");
			}
		}

		// As in the engine, the behaviour added last gets its Update (FixedUpdate, LateUpdate) first: a manager made on
		// first touch sees a key press before the earlier ones that react to it in the same frame.
		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray().Reverse())
			{
				if (mb.m_destroyed || !mb.m_started || !mb.m_enabled || !mb.m_gameObject.ActiveInHierarchy) continue;
				MethodInfo m = FindMessage(mb.GetType(), message, 0);
				if (m != null) Invoke(mb, m, null, mb.GetType().Name + "." + message);
			}
		}

		internal static void SendToAll(string message, object value)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.m_gameObject.ActiveInHierarchy) CallMessage(mb, message, value, 1);
		}

		static void Prune()
		{
			if (!s_prune) return;
			s_prune = false;
			s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		internal static void Reset()
		{
			foreach (GameObject g in s_objects)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_startQueue.Clear();
			s_destroyQueue.Clear();
			s_delayedDestroys.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_assets.Clear();
			s_frame = 0;
			s_fixedAccum = 0f;
		}
	}
}
