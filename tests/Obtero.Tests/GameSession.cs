using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The start as the README runs it: the server stand-in and the player, driven by the player's commands.</summary>
	public sealed class GameSession : IDisposable
	{
		static readonly string Build = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
		static readonly string DataRoot = Path.Combine(TestEngine.RepoRoot, "stubs", "GameServer", "data");
		readonly string _data = Path.Combine(Path.GetTempPath(), "obtero-start-" + Guid.NewGuid().ToString("N"));
		public readonly StringBuilder ServerLog = new StringBuilder();
		public readonly StringBuilder Output = new StringBuilder();
		/// <summary>All the player printed, never cleared: a path's exceptions show here.</summary>
		public readonly StringBuilder Log = new StringBuilder();
		Process _server;
		Process _player;

		/// <summary>The server data file at data/path, as the server stand-in serves it.</summary>
		public static Newtonsoft.Json.Linq.JObject Data(string path)
		{
			return Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(DataRoot, path)));
		}

		/// <summary>Starts the server stand-in on a free port (its worlds pointed there) and the player with Redirect.csv naming it.
		/// A member starts logged in (the token that signup gave is saved) on the server's member story; edit may change the copied data files.</summary>
		public void Launch(bool member = false, Action<string> edit = null)
		{
			int port = TestEngine.FreePort();
			string serverData = Path.Combine(_data, "server");
			foreach (string file in Directory.GetFiles(DataRoot, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(serverData, Path.GetRelativePath(DataRoot, file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.WriteAllText(copy, File.ReadAllText(file).Replace("127.0.0.1:8080", "127.0.0.1:" + port));
			}
			edit?.Invoke(serverData);
			Directory.CreateDirectory(Path.Combine(_data, "persistent"));
			File.WriteAllText(Path.Combine(_data, "persistent", "Redirect.csv"), "platform,bundleVersion,bundleCheck,host\nAndriod,1.0.0,0,http://127.0.0.1:" + port + "/\n");
			if (member)
			{
				File.WriteAllText(Path.Combine(_data, "persistent", "PlayerPrefs.txt"), "s\tkwt_token\t" + Data("signup.json")["token"] + "\n");
			}

			_server = Run("stubs/GameServer/bin/" + Build + "/net10.0/GameServer.dll", "--port " + port + " --data \"" + serverData + "\"" + (member ? " --member" : ""), ServerLog);
			Assert.True(WaitFor(ServerLog, "listening", 100));
			_player = Run("player/bin/" + Build + "/net10.0/player.dll", "--data \"" + _data + "\"", Output);
		}

		Process Run(string dll, string arguments, StringBuilder output)
		{
			var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(TestEngine.RepoRoot, dll) + "\" " + arguments)
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
			};
			var process = new Process { StartInfo = info };
			process.OutputDataReceived += (sender, e) => {
				lock (output) output.AppendLine(e.Data);
				if (output == Output) lock (Log) Log.AppendLine(e.Data);
			};
			process.Start();
			process.BeginOutputReadLine();
			return process;
		}

		public void Send(string command)
		{
			_player.StandardInput.WriteLine(command);
			_player.StandardInput.Flush();
		}

		/// <summary>Asks for the screen every half second until it shows the text.</summary>
		public bool ScreenShows(string text, int seconds = 60)
		{
			for (int i = 0; i < seconds * 2; i++)
			{
				lock (Output) Output.Clear();
				Send("screen");
				if (WaitFor(Output, text, 5))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Waits up to the tenths of a second until the output holds the text.</summary>
		public static bool WaitFor(StringBuilder output, string text, int tenths = 300)
		{
			for (int i = 0; i < tenths; i++)
			{
				lock (output)
				{
					if (output.ToString().Contains(text)) return true;
				}
				Thread.Sleep(100);
			}
			return false;
		}

		/// <summary>Waits until the screen offers the tap, lets it settle a second, then taps it; again where the object was
		/// gone by then (a scene lists its children for a frame before its Init hides them).</summary>
		public void TapWhenShown(string path, int seconds = 60)
		{
			for (int i = 0; i < 3; i++)
			{
				Assert.True(ScreenShows("tap " + path, seconds), "never tappable: " + path);
				lock (Output) Output.Clear();
				Send("frames 30");
				Send("tap " + path);
				Send("screen");
				// The screen printed after the tap tells that it was taken.
				WaitFor(Output, "\n", 50);
				lock (Output) if (!Output.ToString().Contains("no active object at " + path + "\n")) return;
			}
		}

		/// <summary>The member taps the title and past the login bonus (the static mypage reply carries one) to My Page and today's news.</summary>
		public void LogIn()
		{
			TapWhenShown("/TopScene/_tapToStart");
			TapWhenShown("/LoginBonusScene/_trailer/_startSprite", 120);
		}

		public void Dispose()
		{
			foreach (Process process in new[] { _player, _server })
			{
				if (process != null && !process.HasExited) process.Kill(true);
			}
		}
	}

	/// <summary>A test that plays the game through its own server stand-in and player, stopped after the test.</summary>
	public abstract class GameTest : IDisposable
	{
		protected readonly GameSession _game = new GameSession();

		/// <summary>An edit of the server data's copy: the file (under data/) with one text replaced.</summary>
		protected static Action<string> Replace(string file, string text, string with)
		{
			return data => File.WriteAllText(Path.Combine(data, file), File.ReadAllText(Path.Combine(data, file)).Replace(text, with));
		}

		public void Dispose()
		{
			_game.Dispose();
		}
	}
}
