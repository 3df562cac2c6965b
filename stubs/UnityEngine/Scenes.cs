// Stand-in for the Unity engine (a host program that can't be had here): scenes, built from the code (root GameObject "X" carrying component type "X").
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	internal sealed class SceneData
	{
		static int s_nextHandle;
		internal readonly int handle = ++s_nextHandle;
		internal string name;
		internal bool isLoaded;
		internal static SceneData Active;
		internal static readonly List<SceneData> Loaded = new List<SceneData>();
		internal static SceneData DontDestroy = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };

		internal static void Reset()
		{
			Loaded.Clear();
			DontDestroy = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
			Active = new SceneData { name = "", isLoaded = true };
			Loaded.Add(Active);
		}
		static SceneData() { Active = new SceneData { name = "", isLoaded = true }; Loaded.Add(Active); }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal readonly SceneData m_data;
		internal Scene(SceneData data) { m_data = data; }
		public string name { get { return m_data != null ? m_data.name : null; } }
		public bool isLoaded { get { return m_data != null && m_data.isLoaded; } }
		public int handle { get { return m_data != null ? m_data.handle : 0; } }
		/// <summary>
		/// This is always -1 in this stub, unlike Unity, which returns the scene's index in the
		/// build settings when the scene is part of the build.
		/// </summary>
		public int buildIndex { get { return -1; } }
		/// <summary>
		/// The path is built from the scene name under a fixed folder, unlike Unity, which gives
		/// the scene asset's real path.
		/// </summary>
		public string path { get { return m_data != null ? "Assets/Scenes/" + m_data.name + ".unity" : ""; } }
		public bool IsValid() { return m_data != null; }
		public int rootCount { get { return GetRootGameObjects().Length; } }
		public GameObject[] GetRootGameObjects()
		{
			SceneData d = m_data;
			if (d == null) return new GameObject[0];
			return Engine.LiveObjects().Where(g => g.m_transform.m_parent == null && g.m_scene == d).ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.m_data == b.m_data; }
		public static bool operator !=(Scene a, Scene b) { return a.m_data != b.m_data; }
		public override bool Equals(object other) { return other is Scene s && s.m_data == m_data; }
		public override int GetHashCode() { return handle; }
	}

	public static class SceneManager
	{
		static readonly List<Action> s_pending = new List<Action>();

		public static int sceneCount { get { return SceneData.Loaded.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(SceneData.Loaded[index]); }
		public static Scene GetActiveScene() { return new Scene(SceneData.Active); }
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			SceneData.Active = scene.m_data;
			return true;
		}
		public static Scene GetSceneByName(string name)
		{
			SceneData d = SceneData.Loaded.LastOrDefault(s => s.name == name);
			return new Scene(d);
		}
		public static Scene CreateScene(string sceneName)
		{
			if (SceneData.Loaded.Any(s => s.name == sceneName)) throw new ArgumentException("A scene named '" + sceneName + "' already exists.");
			SceneData d = new SceneData { name = sceneName, isLoaded = true };
			SceneData.Loaded.Add(d);
			return new Scene(d);
		}
		public static void MoveGameObjectToScene(GameObject go, Scene scene)
		{
			if (go == null || !scene.IsValid() || !scene.isLoaded) throw new ArgumentException("Invalid GameObject or scene.");
			if (go.m_transform.m_parent != null) throw new ArgumentException("Gameobject is not a root in a scene");
			go.m_scene = scene.m_data;
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { s_pending.Add(() => Load(sceneName, mode)); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			s_pending.Add(() => { Load(sceneName, mode); op.Complete(); });
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			SceneData d = SceneData.Loaded.LastOrDefault(s => s.name == sceneName);
			if (d == null) return null;
			AsyncOperation op = new AsyncOperation();
			s_pending.Add(() => { Unload(d); op.Complete(); });
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			// Unloading the last loaded scene is allowed here, and Unload then makes a new empty
			// active scene, unlike Unity, which refuses to unload the last loaded scene.
			if (!scene.isLoaded) return null;
			AsyncOperation op = new AsyncOperation();
			s_pending.Add(() => { Unload(scene.m_data); op.Complete(); });
			return op;
		}

		internal static void ProcessPending()
		{
			Action[] work = s_pending.ToArray();
			s_pending.Clear();
			foreach (Action a in work) a();
		}

		internal static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject g in Engine.LiveObjects().ToArray())
					if (g.m_transform.m_parent == null && g.m_scene != SceneData.DontDestroy) Engine.DestroyImmediate(g);
				foreach (SceneData s in SceneData.Loaded) s.isLoaded = false;
				SceneData.Loaded.Clear();
			}
			SceneData d = new SceneData { name = name };
			SceneData.Loaded.Add(d);
			if (mode == LoadSceneMode.Single || SceneData.Active == null || !SceneData.Active.isLoaded) SceneData.Active = d;
			// A scene with no type of its name holds the root its loader looks for (scene files can't be read here).
			Type type = Engine.FindType(name == "AvatarLoadScene" ? "PlayerAvatarAnimation" : name, typeof(Component));
			if (type == null) Debug.EngineLog(LogType.Warning, "Scene '" + name + "': no component type of that name; the scene holds a bare root.");
			GameObject root = Engine.BuildFromType(name, type);
			// The game's scenes that are added to others keep their root inactive until the game's own
			// scene manager activates it; the first scene, loaded alone, starts active.
			if (mode == LoadSceneMode.Additive) root.m_activeSelf = false;
			d.isLoaded = true;
			if (mode == LoadSceneMode.Single) Time.LevelLoaded();
			Engine.MakeLive(root, d);
		}

		static void Unload(SceneData d)
		{
			foreach (GameObject g in Engine.LiveObjects().ToArray())
				if (g.m_transform.m_parent == null && g.m_scene == d) Engine.DestroyImmediate(g);
			d.isLoaded = false;
			SceneData.Loaded.Remove(d);
			if (SceneData.Active == d)
			{
				SceneData.Active = SceneData.Loaded.FirstOrDefault();
				if (SceneData.Active == null) { SceneData.Active = new SceneData { name = "", isLoaded = true }; SceneData.Loaded.Add(SceneData.Active); }
			}
		}

		internal static void Reset() { s_pending.Clear(); SceneData.Reset(); }
	}
}
