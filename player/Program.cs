// The start: does the engine's part and no more (paths under --data, the load-time methods, the title
// scene, frames of 1/30 s) and reads the commands frames N, screen, tap PATH, type PATH TEXT, back, quit.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		const float FrameTime = 1f / 30f;

		public static int Main(string[] args)
		{
			string data = Path.Combine(Path.GetTempPath(), "obtero");
			for (int i = 0; i + 1 < args.Length; i++) {
				if (args[i] == "--data") data = args[i + 1];
			}
			string root = FindRoot();
			EngineHost.PersistentDataPath = Path.Combine(data, "persistent");
			EngineHost.TemporaryCachePath = Path.Combine(data, "cache");
			EngineHost.DataPath = Path.Combine(data, "data");
			EngineHost.StreamingAssetsPath = Path.Combine(root, "002_Obtero", "StreamingAssets");
			EngineHost.ResourcesPath = Path.Combine(root, "002_Obtero", "Resources");
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			Directory.CreateDirectory(EngineHost.TemporaryCachePath);

			EngineHost.RunInitializeOnLoadMethods(System.Reflection.Assembly.Load("Obtero"));
			EngineHost.LoadScene("TopScene");
			// The first scene also holds the game's ApplicationManager, awake before any Start runs.
			UnityEngine.Object.Instantiate(Resources.Load("ApplicationManager"));

			var commands = new BlockingCollection<string>();
			new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null) commands.Add(line);
				commands.CompleteAdding();
			}) { IsBackground = true }.Start();

			int wait = 0;
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (!EngineHost.QuitRequested) {
				EngineHost.Step(FrameTime);
				// Frames keep the real pace, so the server's replies arrive in the frames they would.
				int late = (int)(FrameTime * 1000 - clock.ElapsedMilliseconds);
				if (late > 0) Thread.Sleep(late);
				clock.Restart();
				if (wait > 0) { wait--; continue; }
				string command;
				if (commands.IsCompleted) break;
				if (!commands.TryTake(out command, (int)(FrameTime * 1000))) continue;
				if (!Run(command.Trim(), ref wait)) break;
			}
			return 0;
		}

		static bool Run(string command, ref int wait)
		{
			string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return true;
			switch (parts[0]) {
			case "quit":
				return false;
			case "frames":
				wait = parts.Length > 1 ? int.Parse(parts[1]) : 1;
				break;
			case "back":
				EngineHost.Back();
				break;
			case "screen":
				Console.WriteLine(Screen());
				break;
			case "tap":
			case "drag":
			case "type":
				GameObject target = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
				if (target == null || !target.activeInHierarchy) {
					Console.WriteLine("no active object at " + (parts.Length > 1 ? parts[1] : ""));
				} else if (parts[0] == "tap" || parts[0] == "drag") {
					// A switched-off collider takes no taps or drags.
					if (target.GetComponent<Collider>() != null && !target.GetComponent<Collider>().enabled) Console.WriteLine("not tappable now: " + parts[1]);
					else if (parts[0] == "tap") {
						// tap PATH X Y touches the screen at that pixel, for a game that aims where it is touched.
						string[] at = parts.Length > 2 ? parts[2].Split(' ') : null;
						if (at != null) UICamera.lastTouchPosition = new Vector2(float.Parse(at[0], CultureInfo.InvariantCulture), float.Parse(at[1], CultureInfo.InvariantCulture));
						EngineHost.Tap(target);
					}
					else {
						string[] by = (parts.Length > 2 ? parts[2] : "0 0").Split(' ');
						EngineHost.Drag(target, new Vector2(float.Parse(by[0], CultureInfo.InvariantCulture), float.Parse(by[1], CultureInfo.InvariantCulture)));
					}
				} else {
					UIInput input = target.GetComponent<UIInput>();
					if (input == null) {
						Console.WriteLine("no input at " + parts[1]);
					} else {
						input.value = parts.Length > 2 ? parts[2] : "";
						input.Submit();
					}
				}
				break;
			default:
				Console.WriteLine("commands: frames N, screen, tap PATH [X Y], drag PATH DX DY, type PATH TEXT, back, quit");
				break;
			}
			return true;
		}

		// The active labels' texts and numbers, and the tappable objects (an enabled collider or button message, a button or an input), with their paths.
		static string Screen()
		{
			var sb = new StringBuilder();
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
				if (label.gameObject.activeInHierarchy && label.enabled && !string.IsNullOrEmpty(label.text)) {
					sb.AppendLine("label " + PathOf(label.transform) + ": " + label.text);
				}
			}
			// A number drawn as digit sprites is read as the number it draws.
			foreach (NumberImage number in UnityEngine.Object.FindObjectsOfType<NumberImage>()) {
				if (number.gameObject.activeInHierarchy) sb.AppendLine("number " + PathOf(number.transform) + ": " + number.number);
			}
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>()) {
				if (!go.activeInHierarchy) continue;
				if (go.GetComponent<UIInput>() != null) {
					sb.AppendLine("input " + PathOf(go.transform));
				} else if ((go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled) || go.GetComponent<UIButton>() != null || (go.GetComponent<UIButtonMessage>() != null && go.GetComponent<UIButtonMessage>().enabled)) {
					sb.AppendLine("tap " + PathOf(go.transform));
				}
			}
			return sb.ToString().TrimEnd();
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
		}

		static string FindRoot()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent) {
				if (File.Exists(Path.Combine(dir.FullName, "Obtero.sln"))) return dir.FullName;
			}
			return Directory.GetCurrentDirectory();
		}
	}
}
