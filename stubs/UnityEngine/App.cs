// Stand-in for the Unity engine (a host program that can't be had here): Application, Debug, Screen, Input, SystemInfo, PlayerPrefs, JsonUtility, Social and the engine attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		/// <summary>
		/// These values are fixed: the stub always reports a running Android player and never the
		/// editor.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static string temporaryCachePath { get { return EngineHost.TemporaryCachePath; } }
		// As on Android, a jar:file:// url (read it with WWW) of the folder the host names.
		public static string streamingAssetsPath
		{
			get { return string.IsNullOrEmpty(EngineHost.StreamingAssetsPath) ? "" : "jar:file://" + EngineHost.StreamingAssetsPath.Replace('\\', '/'); }
		}
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		/// <summary>
		/// Only prints the URL, where Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Application.OpenURL] " + url); }
		/// <summary>
		/// Only sets EngineHost.QuitRequested, where Unity's Quit ends the player.
		/// </summary>
		public static void Quit()
		{
			Console.WriteLine("[Application.Quit]");
			EngineHost.QuitRequested = true;
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback h = logMessageReceived;
			if (h == null) return;
			try { h(condition, stackTrace, type); }
			catch (Exception e) { Console.Error.WriteLine("[engine] log handler threw: " + e); }
		}
	}

	public interface ILogHandler
	{
		void LogFormat(LogType logType, Object context, string format, params object[] args);
		void LogException(Exception exception, Object context);
	}

	public interface ILogger : ILogHandler
	{
		bool logEnabled { get; set; }
		LogType filterLogType { get; set; }
		void Log(object message);
		void Log(LogType logType, object message);
	}

	internal sealed class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;
		public LogType filterLogType { get; set; } = LogType.Log;
		/// <summary>
		/// With filterLogType set to Exception, every type passes here because all types are &lt;=
		/// Exception. Unity in that case lets only exceptions through.
		/// </summary>
		bool Allowed(LogType t) { return logEnabled && (t == LogType.Exception || t <= filterLogType); }

		public void Log(object message) { Log(LogType.Log, message); }
		public void Log(LogType logType, object message)
		{
			if (!Allowed(logType)) return;
			string text = message == null ? "Null" : message.ToString();
			Write(logType, text);
			Application.RaiseLog(text, "", logType);
		}
		public void LogFormat(LogType logType, Object context, string format, params object[] args) { Log(logType, string.Format(format, args)); }
		public void LogException(Exception exception, Object context)
		{
			if (!Allowed(LogType.Exception)) return;
			string text = exception.GetType().FullName + ": " + exception.Message;
			Write(LogType.Exception, text + Environment.NewLine + exception.StackTrace);
			Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
		}
		// The engine's own messages (as Unity's native log): shown and reported whether or not logging is enabled.
		internal void Native(LogType t, string text, string stack)
		{
			Write(t, t == LogType.Exception && stack != "" ? text + Environment.NewLine + stack : text);
			Application.RaiseLog(text, stack, t);
		}
		static void Write(LogType t, string text)
		{
			string prefix = t == LogType.Log ? "" : t == LogType.Warning ? "Warning: " : t == LogType.Exception ? "Exception: " : "Error: ";
			Console.WriteLine(prefix + text);
		}
	}

	public static class Debug
	{
		static readonly Logger s_logger = new Logger();
		public static ILogger logger { get { return s_logger; } }
		public static ILogger unityLogger { get { return s_logger; } }
		/// <summary>
		/// Always false, where Unity reports whether the build is a development build.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { s_logger.Log(LogType.Log, message); }
		/// <summary>
		/// The context argument is dropped here. Unity uses it to link the message to an object in
		/// the editor.
		/// </summary>
		public static void Log(object message, Object context) { s_logger.Log(LogType.Log, message); }
		public static void LogWarning(object message) { s_logger.Log(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { s_logger.Log(LogType.Warning, message); }
		public static void LogError(object message) { s_logger.Log(LogType.Error, message); }
		public static void LogError(object message, Object context) { s_logger.Log(LogType.Error, message); }
		public static void LogFormat(string format, params object[] args) { s_logger.LogFormat(LogType.Log, null, format, args); }
		public static void LogWarningFormat(string format, params object[] args) { s_logger.LogFormat(LogType.Warning, null, format, args); }
		public static void LogErrorFormat(string format, params object[] args) { s_logger.LogFormat(LogType.Error, null, format, args); }
		public static void LogException(Exception exception) { s_logger.LogException(exception, null); }
		public static void LogException(Exception exception, Object context) { s_logger.LogException(exception, context); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void Break() { }
		internal static void EngineLog(LogType type, object message) { s_logger.Native(type, message == null ? "Null" : message.ToString(), ""); }
		internal static void EngineException(Exception e) { s_logger.Native(LogType.Exception, e.GetType().FullName + ": " + e.Message, e.StackTrace ?? ""); }
		internal static void ResetLogger() { s_logger.logEnabled = true; s_logger.filterLogType = LogType.Log; }
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
		/// <summary>
		/// Fixed at 320, whatever the screen.
		/// </summary>
		public static float dpi { get { return 320f; } }
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return 0; } }
		public static bool multiTouchEnabled { get; set; }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		/// <summary>
		/// Like GetKeyDown, this is true for the whole frame in which the key is down. Unity's
		/// GetKeyUp is true only in the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		/// <summary>
		/// Mouse buttons always read false and touchCount is 0, so no pointer input reaches the
		/// game through Input.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		internal static void BeginFrame() { s_down.Clear(); s_down.UnionWith(s_pending); s_pending.Clear(); }
		internal static void EndFrame() { s_down.Clear(); }
		internal static void Reset() { s_down.Clear(); s_pending.Clear(); mousePosition = Vector3.zero; }
	}

	public class TouchScreenKeyboard
	{
		/// <summary>
		/// The on-screen keyboard is never reported as shown, and its area is always empty.
		/// </summary>
		public static bool visible { get { return false; } }
		public static Rect area { get { return new Rect(0f, 0f, 0f, 0f); } }
		public static bool hideInput { get; set; }
	}

	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
		/// <summary>
		/// Claims support for every format, unlike Unity, which asks the device.
		/// </summary>
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) { return true; }
		public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
		public static string deviceModel { get { return "Stand-in Android device"; } }
		public static string operatingSystem { get { return "Android OS 8.0.0 / API-26"; } }
		/// <summary>
		/// Fixed at 2048 MB rather than the device's memory.
		/// </summary>
		public static int systemMemorySize { get { return 2048; } }
	}

	// Kept as lines "type<TAB>key<TAB>value" in PlayerPrefs.txt under persistentDataPath, written at each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string s_loadedFrom;

		static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				string path = FilePath;
				if (s_values != null && s_loadedFrom == path) return s_values;
				s_values = new Dictionary<string, object>();
				s_loadedFrom = path;
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) s_values[key] = i;
						else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) s_values[key] = f;
						else if (p[0] == "s") s_values[key] = v;
					}
				return s_values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		static void Write()
		{
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				b.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(path, b.ToString(), Encoding.UTF8);
		}

		/// <summary>
		/// Unity keeps changes in memory until Save or quit, but here every Set, DeleteKey and
		/// DeleteAll rewrites the whole file at once.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Write(); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
		public static void DeleteAll() { Values.Clear(); Write(); }
		public static void Save() { Write(); }
		internal static void Forget() { s_values = null; s_loadedFrom = null; }
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }
		/// <summary>
		/// prettyPrint is ignored and the output is always compact, where Unity indents it when the
		/// flag is true.
		/// </summary>
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			StringBuilder b = new StringBuilder();
			WriteObject(b, obj, 0);
			return b.ToString();
		}
		static void WriteObject(StringBuilder b, object obj, int depth)
		{
			b.Append('{');
			bool first = true;
			foreach (FieldInfo f in Serializer.Fields(obj.GetType()))
			{
				if (!first) b.Append(',');
				first = false;
				b.Append(System.Text.Json.JsonSerializer.Serialize(f.Name)).Append(':');
				WriteValue(b, f.GetValue(obj), depth + 1);
			}
			b.Append('}');
		}
		static void WriteValue(StringBuilder b, object v, int depth)
		{
			if (v == null) { b.Append("null"); return; }
			if (v is Object o) { b.Append("{\"instanceID\":").Append(o.GetInstanceID()).Append('}'); return; }
			if (v is string s) { b.Append(System.Text.Json.JsonSerializer.Serialize(s)); return; }
			if (v is bool bo) { b.Append(bo ? "true" : "false"); return; }
			if (v is Enum) { b.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
			if (v is IConvertible && v.GetType().IsPrimitive) { b.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
			if (v is IList list)
			{
				b.Append('[');
				for (int i = 0; i < list.Count; i++) { if (i > 0) b.Append(','); WriteValue(b, list[i], depth + 1); }
				b.Append(']');
				return;
			}
			if (depth > 7) { b.Append("{}"); return; }
			WriteObject(b, v, depth);
		}
	}

	public static class Social
	{
		static ISocialPlatform s_active = new LocalPlatform();
		public static ISocialPlatform Active { get { return s_active; } set { s_active = value ?? new LocalPlatform(); } }
		public static ILocalUser localUser { get { return Active.localUser; } }

		// No sign-in service on this device: authentication answers false.
		sealed class LocalPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
			public string userName { get { return ""; } }
			public string id { get { return "0"; } }
		}
	}

	// ---------------------------------------------------------------- attributes

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class SpaceAttribute : PropertyAttribute
	{
		public readonly float height;
		public SpaceAttribute() { height = 8f; }
		public SpaceAttribute(float height) { this.height = height; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class SelectionBaseAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}

	public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1 }

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeLoadType loadType { get; private set; }
		public RuntimeInitializeOnLoadMethodAttribute() { loadType = RuntimeInitializeLoadType.AfterSceneLoad; }
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		readonly string m_oldName;
		public FormerlySerializedAsAttribute(string oldName) { m_oldName = oldName; }
		public string oldName { get { return m_oldName; } }
	}
}

namespace UnityEngine.UI { internal static class NamespaceHolder { } }
namespace UnityEngine.EventSystems { internal static class NamespaceHolder { } }
namespace UnityEngine.Assertions { internal static class NamespaceHolder { } }
