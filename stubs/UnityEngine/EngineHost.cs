// Stand-in for the Unity engine (a host program that can't be had here): the host's controls for the player and tests (outside Unity's API).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<string[]> s_nativeMessages = new List<string[]>();

		public static string PersistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "persistent");
		public static string TemporaryCachePath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "cache");
		public static string StreamingAssetsPath { get; set; } = "";
		public static string DataPath { get; set; } = "";
		public static string ResourcesPath { get; set; } = "";
		public static int ScreenWidth { get; set; } = 640;
		public static int ScreenHeight { get; set; } = 1136;
		public static bool QuitRequested { get; set; }

		// Runs the static [RuntimeInitializeOnLoadMethod] methods of the assemblies, BeforeSceneLoad ones first.
		public static void RunInitializeOnLoadMethods(params Assembly[] assemblies)
		{
			List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>> found = new List<KeyValuePair<MethodInfo, RuntimeInitializeLoadType>>();
			foreach (Assembly a in assemblies)
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						RuntimeInitializeOnLoadMethodAttribute at = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (at != null && m.GetParameters().Length == 0) found.Add(new KeyValuePair<MethodInfo, RuntimeInitializeLoadType>(m, at.loadType));
					}
			}
			foreach (KeyValuePair<MethodInfo, RuntimeInitializeLoadType> kv in found.OrderBy(k => k.Value == RuntimeInitializeLoadType.BeforeSceneLoad ? 0 : 1))
			{
				try { kv.Key.Invoke(null, null); }
				catch (TargetInvocationException e) { Engine.ReportException(e.InnerException ?? e, null, kv.Key.DeclaringType.Name + "." + kv.Key.Name); }
			}
		}

		// Loads scene `name` at once (single mode): root GameObject `name` carrying the component type of that name.
		public static void LoadScene(string name) { SceneManagement.SceneManager.Load(name, LoadSceneMode.Single); }

		// One frame: native messages, pending scene loads, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, destroys, end of frame.
		public static void Step(float deltaTime = 1f / 30f) { Engine.Step(deltaTime); }

		// The object a tap is being delivered to (null between taps), for the UI plug-in's current touch.
		public static GameObject Tapped { get; private set; }

		// A tap: OnPress(true), OnPress(false) and OnClick sent to the object as messages.
		public static void Tap(GameObject go)
		{
			if (go == null) throw new ArgumentNullException(nameof(go));
			if (!go.activeInHierarchy) throw new InvalidOperationException("Tap on an inactive object: " + go.name);
			Tapped = go;
			try
			{
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			finally { Tapped = null; }
		}

		// The drag being delivered: how far the touch has moved since it was pressed, and its last step.
		public static Vector2 DragMoved { get; private set; }
		public static Vector2 DragDelta { get; private set; }

		// A drag by (x, y) pixels as NGUI sends it: press, drag start, a drag message for each step of at most 10 pixels, drag end, release.
		public static void Drag(GameObject go, Vector2 by)
		{
			if (go == null) throw new ArgumentNullException(nameof(go));
			if (!go.activeInHierarchy) throw new InvalidOperationException("Drag on an inactive object: " + go.name);
			Tapped = go;
			try
			{
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				if (go) go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
				int steps = Math.Max(1, (int)Math.Ceiling(by.magnitude / 10f));
				for (int i = 0; i < steps && go; i++)
				{
					DragDelta = by / steps;
					DragMoved += DragDelta;
					go.SendMessage("OnDrag", DragDelta, SendMessageOptions.DontRequireReceiver);
				}
				if (go) go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
				if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			}
			finally { Tapped = null; DragMoved = DragDelta = Vector2.zero; }
		}

		// The Android back key: Input.GetKeyDown(KeyCode.Escape) is true during the next frame only.
		public static void Back() { Input.s_pending.Add(KeyCode.Escape); }

		// Like UnitySendMessage from native code: delivered to the active GameObject of that name on the next Step.
		public static void SendNativeMessage(string gameObjectName, string method, string message)
		{
			lock (s_nativeMessages) s_nativeMessages.Add(new[] { gameObjectName, method, message });
		}

		internal static void DeliverNativeMessages()
		{
			string[][] work;
			lock (s_nativeMessages) { work = s_nativeMessages.ToArray(); s_nativeMessages.Clear(); }
			foreach (string[] m in work)
			{
				GameObject go = GameObject.Find(m[0]);
				if (go == null) { Debug.EngineLog(LogType.Error, "SendNativeMessage: object " + m[0] + " not found"); continue; }
				go.SendMessage(m[1], m[2] ?? "", SendMessageOptions.RequireReceiver);
			}
		}

		// Sends OnApplicationPause(paused) to every active behaviour.
		public static void Pause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

		// Clears every object, scene, coroutine, timer and clock between tests.
		public static void Reset()
		{
			Engine.Reset();
			SceneManagement.SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Forget();
			Debug.ResetLogger();
			lock (s_nativeMessages) s_nativeMessages.Clear();
			QuitRequested = false;
		}
	}
}
