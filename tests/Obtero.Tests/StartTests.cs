using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The start as the README runs it: the server stand-in and the player, driven by the player's commands.</summary>
	public sealed class StartTests : IDisposable
	{
		static readonly string Build = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
		readonly string _data = Path.Combine(Path.GetTempPath(), "obtero-start-" + Guid.NewGuid().ToString("N"));
		readonly StringBuilder _serverLog = new StringBuilder();
		readonly StringBuilder _screen = new StringBuilder();
		Process _server;
		Process _player;

		/// <summary>Starts the server stand-in on a free port (its worlds pointed there) and the player with Redirect.csv naming it.</summary>
		void Launch()
		{
			int port = TestEngine.FreePort();
			string serverData = Path.Combine(_data, "server");
			foreach (string file in Directory.GetFiles(Path.Combine(TestEngine.RepoRoot, "stubs", "GameServer", "data"), "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(serverData, Path.GetRelativePath(Path.Combine(TestEngine.RepoRoot, "stubs", "GameServer", "data"), file));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.WriteAllText(copy, File.ReadAllText(file).Replace("127.0.0.1:8080", "127.0.0.1:" + port));
			}
			Directory.CreateDirectory(Path.Combine(_data, "persistent"));
			File.WriteAllText(Path.Combine(_data, "persistent", "Redirect.csv"), "platform,bundleVersion,bundleCheck,host\nAndriod,1.0.0,0,http://127.0.0.1:" + port + "/\n");

			_server = Run("stubs/GameServer/bin/" + Build + "/net10.0/GameServer.dll", "--port " + port + " --data \"" + serverData + "\"", _serverLog);
			Assert.True(WaitFor(_serverLog, "listening", 100));
			_player = Run("player/bin/" + Build + "/net10.0/player.dll", "--data \"" + _data + "\"", _screen);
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
			process.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
			process.Start();
			process.BeginOutputReadLine();
			return process;
		}

		void Send(string command)
		{
			_player.StandardInput.WriteLine(command);
			_player.StandardInput.Flush();
		}

		/// <summary>Asks for the screen every half second until it shows the text.</summary>
		bool ScreenShows(string text, int seconds = 60)
		{
			for (int i = 0; i < seconds * 2; i++)
			{
				lock (_screen) _screen.Clear();
				Send("screen");
				if (WaitFor(_screen, text, 5))
				{
					return true;
				}
			}
			return false;
		}

		static bool WaitFor(StringBuilder output, string text, int tenths)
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

		public void Dispose()
		{
			foreach (Process process in new[] { _player, _server })
			{
				if (process != null && !process.HasExited) process.Kill(true);
			}
		}

		/// <summary>Waits until the screen offers the tap, lets it settle a second, then taps it.</summary>
		void TapWhenShown(string path, int seconds = 60)
		{
			Assert.True(ScreenShows("tap " + path, seconds), "never tappable: " + path);
			Send("frames 30");
			Send("tap " + path);
		}

		[Fact]
		public void NewUserRegistersChoosesATeamAndReachesMyPage()
		{
			Launch();
			TapWhenShown("/TopScene/_tapToStart");
			Assert.True(WaitFor(_serverLog, "POST /api/pre_signup", 300));

			TapWhenShown("/TalkLargeScene/_button/button");
			TapWhenShown("/RegisterAvatarScene/avatarSelector/_avatarContainer/_avatarSelectorPrefab(Clone)1");
			TapWhenShown("/RegisterScene/_okButton/button");
			TapWhenShown("/RegisterPositionScene/_pitcherButton");
			TapWhenShown("/RegisterScene/_okButton/button");

			// The name screen refuses OK while the name is empty.
			Assert.True(ScreenShows("input /RegisterNameScene/_nameInput"));
			Send("frames 30");
			Send("tap /RegisterScene/_okButton/button");
			Assert.True(WaitFor(_screen, "not tappable now: /RegisterScene/_okButton/button", 50));
			Send("type /RegisterNameScene/_nameInput 山田太郎");
			TapWhenShown("/RegisterScene/_okButton/button");
			Assert.True(ScreenShows("/RegisterAvatarConfirmScene/"));
			TapWhenShown("/RegisterScene/_okButton/button");
			Assert.True(WaitFor(_serverLog, "POST /api/signup", 300));
			Assert.Contains("\"user_name\":\"山田太郎\"", _serverLog.ToString());

			TapWhenShown("/TalkLargeScene/_talk");
			TapWhenShown("/RegisterFarmsSelectScene/_selectionRoot/_decideButton");
			TapWhenShown("/TalkLargeScene/_button/button");
			TapWhenShown("/RegisterBeginnerEnqueteScene/_enqueteList/itemContainerTable/RegisterBeginnerEnqueteItem00000000");
			Send("frames 60");
			TapWhenShown("/RegisterBeginnerEnqueteScene/_enqueteList/itemContainerTable/RegisterBeginnerEnqueteItem00000000");
			TapWhenShown("/TalkLargeScene/_button/button");
			TapWhenShown("/RegisterFarmTeamRecommendScene/_teamListContent/itemContainerTable/TeamFarmListItem00000000");
			TapWhenShown("/TalkLargeScene/_button/button");
			Assert.True(WaitFor(_serverLog, "POST /api/join_first_team_as_farm", 300));
			TapWhenShown("/TalkLargeScene/_button/button");

			// After the first tutorial's demo game the title sends the user to My Page, which shows the mypage reply.
			string team = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(TestEngine.RepoRoot, "stubs", "GameServer", "data", "mypage.json")))["team"]["name"].ToString();
			Assert.True(ScreenShows("label /MyPageMainScene/_teamName: " + team, 180));
			Assert.Contains("GET /api/mypage", _serverLog.ToString());
		}
	}
}
