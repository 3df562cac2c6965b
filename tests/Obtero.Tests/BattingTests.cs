using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Mini-games of the practice board's squares: the member reopens a practice that stopped on a raid's
	/// batting (the board's die is not rolled here), plays it and the attack carries what the swings scored.</summary>
	public sealed class BattingTests : GameTest
	{
		const string SwingButton = "/MiniGameUIScene/_common/_tap/_buttonMessage";

		/// <summary>The device keeps a practice that stopped on its first square, a raid of the given mini-game (or the homerun
		/// derby's or the team battle's square, after the request its game sends), as the game saves it (encrypted by its own EncryptUtil) when it is closed during the game.</summary>
		static void KeepInterruptedRaid(string serverData, int minigameType, string request, Action<JObject> keep = null)
		{
			bool derby = request == "practice/derby/complete", teamBattle = request == "practice/team_battle/attack";
			JArray squares = new JArray();
			int eventId = derby ? 2881 : teamBattle ? 2871 : 2861;
			// Square type 17 is EventDerby, 16 TeamBattle, 15 Raid.
			JObject attrs = new JObject { ["event_id"] = eventId, ["character_type"] = 2, ["character_id"] = 101, ["minigame_type"] = minigameType, ["background"] = 0, ["raid_damages"] = new JArray(10, 30, 50) };
			squares.Add(new JObject { ["type"] = derby ? 17 : teamBattle ? 16 : 15, ["attrs"] = attrs });
			for (int i = 1; i < 10; i++) squares.Add(new JObject { ["type"] = 1 });
			JObject list = GameSession.Data("practice/list.json");
			JObject initial = new JObject {
				["player"] = GameSession.Data("member/userinfo.json")["players"][0],
				["area"] = list["areas"][0],
				["practice"] = list["practices"][0],
				["practiceToken"] = GameSession.Data("practice/prepare_start.json")["practice_token"],
				["squareDataList"] = squares,
				["expiredAt"] = "2099-12-31T23:59:59",
			};
			// Phase 5 is RaidPlay, 9 DerbyPlay: the square's game had begun.
			JObject state = new JObject {
				["started"] = true,
				["eventId"] = eventId,
				["resumePhase"] = derby ? 9 : 5,
				["lastStoppedSquareIndex"] = 0,
				["remainDiceCount"] = 1,
				["nextDotsList"] = new JArray(3),
				// The raid's game had three actions for a pitching duel, five for the others.
				["raidInfo"] = new JObject { ["userRaid"] = GameSession.Data("practice/raid/attack.json")["user_raid"], ["actionAmount"] = minigameType == 5 ? 3 : 5, ["eventId"] = 2861,
					// A knock keeps the cells its balls fly to: each to the middle one.
					["knockDistance"] = 30, ["knockBallPattern"] = new JArray(5, 5, 5, 5, 5, 5, 5, 5, 5, 5) },
			};
			// The derby's game had five swings at the member's derby.
			if (derby)
			{
				state.Remove("raidInfo");
				state["derbyInfo"] = new JObject { ["userDerby"] = GameSession.Data("practice/derby/complete.json")["user_derby"], ["actionAmount"] = 5, ["eventId"] = eventId };
			}
			// The team battle's square names its rival, 若葉's first batter, and the points of its hits; phase 7 is TeamBattlePlay.
			if (teamBattle)
			{
				JToken rivals = GameSession.Data("member/game/teams.json")["game_teams"][1];
				attrs["player"] = rivals["game_players"][0]["player"];
				attrs["team"] = rivals["team"];
				attrs["team_battle_scores"] = new JArray(10, 30, 50);
				attrs["difficulty_type"] = 1;
				state["resumePhase"] = 7;
				// The battle's detail had come before the game: the member's rank and the points the game starts from.
				JObject detail = GameSession.Data("practice/team_battle/detail.json");
				state["teamBattle"] = new JObject { ["actionAmount"] = state["raidInfo"]["actionAmount"], ["eventId"] = eventId, ["rankingBefore"] = detail["event_user_ranking"],
					["userEventPoints"] = detail["user_event_points"], ["teamEventPoints"] = detail["team_event_points"] };
				state.Remove("raidInfo");
			}
			keep?.Invoke(state);
			string documents = Path.Combine(serverData, "..", "persistent", "Documents");
			Directory.CreateDirectory(documents);
			File.WriteAllText(Path.Combine(documents, "practiceInitial.dat"), EncryptUtil.EncryptString(initial.ToString(), Config.ENCRYPT_PASS_PHRASE));
			File.WriteAllText(Path.Combine(documents, "practiceState0.dat"), EncryptUtil.EncryptString(state.ToString(), Config.ENCRYPT_PASS_PHRASE));
		}

		/// <summary>From the member's login the reopened practice's raid game starts on the screen's tap; the member swings at
		/// each pitch (a tap every eight frames, pressed at the screen position given, if any; or timed, swingAt frames after the
		/// pitch starts, found by the probe; or at once, in the frame the button takes taps) or lets them pass, and the attack
		/// reports what the game scored.</summary>
		static int PlayRaid(GameSession game, int minigameType, bool swing, string tap = SwingButton, string aim = null, string request = "practice/raid/attack", string score = "damage_dealt", int swingAt = 0, string probe = "tap", bool atOnce = false, Action<JObject> keep = null)
		{
			game.Launch(member: true, data => KeepInterruptedRaid(data, minigameType, request, keep));
			game.TapWhenShown("/TopScene/_tapToStart");
			Assert.True(game.ScreenShows("label /DialogWindow/_dialog/titleLabel: 練習中斷", 120));
			game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			game.TapWhenShown("/MiniGameUIScene/_common/_tap/_rectMessage", 120);
			int sent = 0;
			for (int i = 0; i < 400 && !game.ServerLog.ToString().Contains("POST /api/" + request); i++)
			{
				// At once: a tap waits in the player's queue for each frame (one the button refuses is answered), so the first
				// the button takes lands right after the frame that switched it on.
				if (swing && atOnce)
				{
					int answered;
					lock (game.Output) answered = game.Output.ToString().Split(tap + "\n").Length - 1;
					for (; sent - answered < 30; sent++) game.Send("tap " + tap);
					System.Threading.Thread.Sleep(300);
					continue;
				}
				// Timed swings: a tap the swing button takes again (or a press, where a tap would throw) marks the next
				// pitch's start (it swings before the ball is thrown, which costs nothing); the swing that counts follows
				// swingAt frames later, into the hit window.
				if (swing && swingAt > 0)
				{
					lock (game.Output) game.Output.Clear();
					game.Send(probe + " " + tap);
					game.Send("screen");
					GameSession.WaitFor(game.Output, "label ", 20);
					lock (game.Output) if (game.Output.ToString().Contains("not tappable now: " + tap)) continue;
					game.Send("frames " + swingAt);
					game.Send("tap " + tap);
					System.Threading.Thread.Sleep(1500);
					continue;
				}
				if (swing && aim != null) game.Send("press " + tap + " " + aim);
				if (swing) game.Send("tap " + tap);
				game.Send("frames 8");
				System.Threading.Thread.Sleep(300);
			}
			string log = game.ServerLog.ToString();
			int at = log.IndexOf("POST /api/" + request);
			Assert.True(at >= 0, "no " + request + ": " + game.Log);
			int from = log.IndexOf('{', at);
			return (int)JObject.Parse(log.Substring(from, log.IndexOf('\n', at) - from))[score];
		}

		[Fact]
		public void SwingsAtTheBattingPitchesScoreMoreThanLettingThemPass()
		{
			int swung = PlayRaid(_game, 1, true);
			Assert.True(_game.ScreenShows("label /MiniGameUIScene/_raid/_hitPointPrefab(Clone)/_nameLabel: " + GameSession.Data("client_data.json")["raids"][0]["name"]));
			using (GameSession other = new GameSession())
			{
				int passed = PlayRaid(other, 1, false);
				Assert.True(swung > passed, swung + " against " + passed);
			}
		}

		/// <summary>The pitching duel: the member throws at once each time the button takes taps, in the frame the target's
		/// clip starts, before the clip has moved it (the engine stand-in moves clips' objects before the frame's coroutines,
		/// Engine.cs:624-626): it stands at rest over the bat's middle, the batter's hit at the least score, 5 a throw; or
		/// presses the button as it lights and lets go twenty frames later, the target swept off that point (6 a throw at
		/// the least, a ball 10, a strike more). The attack carries what the throws scored.</summary>
		[Fact]
		public void ThrowingAtOnceInThePitchingDuelScoresLessThanThrowingIntoTheTargetsSweep()
		{
			int atOnce = PlayRaid(_game, 5, true, atOnce: true);
			Assert.Contains("\"minigame_type\":5,\"damage_dealt\":" + atOnce, _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("label /MiniGameUIScene/_raid/_hitPointPrefab(Clone)/_nameLabel: " + GameSession.Data("client_data.json")["raids"][0]["name"]));
			using (GameSession other = new GameSession())
			{
				int waited = PlayRaid(other, 5, true, swingAt: 20, probe: "press");
				Assert.True(waited > atOnce, waited + " against " + atOnce);
			}
		}

		/// <summary>The knock's balls fly to the middle cell, the middle of the 640x1136 screen; the member taps there on each
		/// ball, or in the screen's corner, where the glove misses, and the attack reports what the knock scored.</summary>
		[Fact]
		public void CatchingTheKnocksWhereTheyFlyScoresMoreThanTappingAside()
		{
			const string Rect = "/MiniGameUIScene/_common/_tap/_rectMessage";
			int caught = PlayRaid(_game, 4, true, Rect, "320 568");
			Assert.Contains("\"minigame_type\":4,\"damage_dealt\":" + caught, _game.ServerLog.ToString());
			using (GameSession other = new GameSession())
			{
				int missed = PlayRaid(other, 4, true, Rect, "20 20");
				Assert.True(caught > missed, caught + " against " + missed);
			}
		}

		/// <summary>The team battle's square reopened in its batting game: swings score more damage against the rival than
		/// balls let pass, practice/team_battle/attack carries it and the team battle's result counts it up.</summary>
		[Fact]
		public void SwingsInTheTeamBattleDealMoreDamageThanLettingThePitchesPass()
		{
			int swung = PlayRaid(_game, 1, true, request: "practice/team_battle/attack");
			Assert.Contains("\"event_id\":2871,\"minigame_type\":1,\"damage_dealt\":" + swung, _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("number /MiniGameUIScene/_common/_result/_teamBattleResultPrefab(Clone)/_getPointPrefab(Clone)/MiniGamePointObject(Clone)/_numberImage: " + swung));
			// The board goes on: the square flips back to a normal one once the avatar's jump ends, the last die rolls and the practice completes.
			_game.TapWhenShown("/MiniGameUIScene/_common/_result/_quitButton");
			for (int i = 0; i < 30 && !GameSession.WaitFor(_game.ServerLog, "POST /api/practice/complete", 10); i++) _game.Send("tap /PracticeScene/practiceController/dice\nframes 60");
			Assert.True(_game.ScreenShows("tap /PracticeResultScene/okButton"), _game.Log.ToString());
			using (GameSession other = new GameSession())
			{
				int passed = PlayRaid(other, 1, false, request: "practice/team_battle/attack");
				Assert.True(swung > passed, swung + " against " + passed);
			}
		}

		/// <summary>A practice closed while its team battle attack was on its way (phase 8, TeamBattleAttack, the request kept)
		/// reopens into the batting game again, and its end sends the kept attack as it stands, not what the new play scored.</summary>
		[Fact]
		public void AKeptTeamBattleAttackIsSentAgainAsItStood()
		{
			int sent = PlayRaid(_game, 1, false, request: "practice/team_battle/attack", keep: state => {
				state["resumePhase"] = 8;
				state["teamBattle"]["teamBattleAttackRequest"] = new JObject { ["parameters"] = new JObject { ["event_id"] = 2871, ["minigame_type"] = 1, ["damage_dealt"] = 130,
					["raw_damage_dealt"] = 130, ["is_apply_bonus_damage"] = 0, ["practice_token"] = GameSession.Data("practice/prepare_start.json")["practice_token"], ["connection_id"] = "kept-2871" } };
			});
			Assert.Equal(130, sent);
			Assert.Contains("\"connection_id\":\"kept-2871\"", _game.ServerLog.ToString());
		}

		/// <summary>The homerun derby's square reopened: the member swings at each pitch when the ball is near the plate (the
		/// hit window, 0.6 to 1.6 s into its flight; a swing at 0.4 to 0.6 s misses it) or lets them pass,
		/// practice/derby/complete carries the points the swings scored, and the derby's result shows.</summary>
		[Fact]
		public void SwingsInTheHomerunDerbyScoreMoreThanLettingThePitchesPass()
		{
			int swung = PlayRaid(_game, 1, true, request: "practice/derby/complete", score: "point", swingAt: 36);
			Assert.Contains("\"event_id\":2881,\"point\":" + swung, _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("label /MiniGameUIScene/_common/_result/_homerunResultPrefab(Clone)/_currentHomerunPrefabCount(Clone)/UILabel(Clone): "));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
			using (GameSession other = new GameSession())
			{
				int passed = PlayRaid(other, 1, false, request: "practice/derby/complete", score: "point");
				Assert.True(swung > passed, swung + " against " + passed);
			}
		}
	}
}
