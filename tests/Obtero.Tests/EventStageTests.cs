using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The event stages other than Corps, entered from the special practice list.</summary>
	public sealed class EventStageTests : GameTest
	{
		const string TeamRaid = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000000";
		const string TeamShowdown = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000002";
		const string Duel = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000004";
		const string Dungeon = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000006";
		const string Attack = "/DungeonScene/_battleController/OnPlayerAttack";

		/// <summary>The member swings at each pitch of a stage's batting game until the stage's complete goes out.</summary>
		internal static void SwingUntil(GameSession game, string complete)
		{
			for (int i = 0; i < 400 && !game.ServerLog.ToString().Contains(complete); i++)
			{
				game.Send("tap /MiniGameUIScene/_common/_tap/_buttonMessage");
				game.Send("frames 8");
				System.Threading.Thread.Sleep(300);
			}
		}

		/// <summary>The member logs in and opens the special practice list.</summary>
		void OpenSpecialPractice(Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_practiceTab");
			_game.TapWhenShown("/PracticeListScene/OnSpecialPracticeButtonClick");
		}

		/// <summary>Enters the dungeon, closes its help with the back key, picks control and no game item.</summary>
		void EnterDungeon()
		{
			Assert.True(_game.ScreenShows("label " + Dungeon + "/_areaName: 地下礦山探險"));
			_game.TapWhenShown(Dungeon);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/dungeon/enter  {\"event_id\":2761,\"player_id\":10", 300));
			Assert.True(_game.ScreenShows("label /DungeonScene/_uiController/_waitUI/_personalBP: 0"));
			// The help opens after the scene's start settles; it has no button but the back key.
			_game.Send("frames 200");
			_game.Send("back");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			_game.TapWhenShown("/GameItemSelectWindow/_unselectButton");
		}

		/// <summary>Enters the team showdown, closes its daily ranking, picks control and taps start against the rival shown.</summary>
		void StartTeamShowdown()
		{
			Assert.True(_game.ScreenShows("label " + TeamShowdown + "/_areaName: 全國爭霸戰"));
			_game.TapWhenShown(TeamShowdown);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/showdown/enter  {\"event_id\":2781,\"player_id\":10", 300));
			_game.TapWhenShown("/TeamShowdownDailyRankingWindow/OnCloseButtonClick");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			Assert.True(_game.ScreenShows("label /TeamShowdownScene/_teamShowdownController/TeamShowdownUIController(Clone)/_rivalInfoDisplay/_name: 田中一郎"));
			_game.TapWhenShown("/TeamShowdownScene/_teamShowdownController/OnStartButtonClick");
		}

		[Fact]
		public void TeamShowdownIsStartedWithTheChosenAbilityAndItsBattingGameCompletesWithTheDamageDealt()
		{
			OpenSpecialPractice();
			StartTeamShowdown();
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/showdown/prepare_start  {\"event_id\":2781,\"ability_type\":6", 300));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/showdown/start  {\"event_id\":2781,\"showdown_token\":\"showdown-token-2781\"", 300));
			Assert.True(_game.ScreenShows("label /TeamShowdownMiniGameStartScene/_minigameStartAnimation/_nameLabel: 田中一郎"));
			_game.TapWhenShown("/MiniGameUIScene/_common/_tap/_rectMessage");
			SwingUntil(_game, "POST /api/showdown/complete");
			Assert.Contains("\"showdown_token\":\"showdown-token-2781\",\"damage_dealt\":", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("label /MiniGameUIScene/_common/_result/_teamShowdownResultPrefab(Clone)/PracticeAbilityViewer(Clone)/_abilityName: 控　球"));
			// The quit returns to the stage: the rival's life after the game, the start again, its polling.
			_game.TapWhenShown("/MiniGameUIScene/_common/_result/_quitButton");
			Assert.True(_game.ScreenShows("number /TeamShowdownScene/_teamShowdownController/TeamShowdownUIController(Clone)/_rivalInfoDisplay/_hpGauge/_level/_numberImage: 230"));
			Assert.True(_game.ScreenShows("tap /TeamShowdownScene/_teamShowdownController/TeamShowdownUIController(Clone)/_startButton/_collider"));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/showdown/update event_id=2781", 300));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>The stage's enter reply asks 200 stamina, more than the member has: its start opens the recovery and sends nothing.</summary>
		void AssertStartRefusedForStamina(string stage, Action start)
		{
			OpenSpecialPractice(server => {
				string enter = Path.Combine(server, "member", stage, "enter.json");
				File.WriteAllText(enter, File.ReadAllText(enter).Replace("\"need_physical\": 10", "\"need_physical\": 200"));
			});
			start();
			Assert.True(_game.ScreenShows("RecoveryPhysicalWindow"));
			Assert.DoesNotContain(stage + "/prepare_start", _game.ServerLog.ToString());
		}

		[Fact]
		public void TeamShowdownStartWithTooLittleStaminaOpensTheRecovery()
		{
			AssertStartRefusedForStamina("showdown", StartTeamShowdown);
		}

		/// <summary>Enters the Duel stage, closes its help, picks control and no game item.</summary>
		void EnterDuel()
		{
			Assert.True(_game.ScreenShows("label " + Duel + "/_areaName: 投打對決"));
			_game.TapWhenShown(Duel);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/duel/enter  {\"event_id\":2771,\"player_id\":10", 300));
			Assert.True(_game.ScreenShows("label /DuelScene/_duelController/_rivalController/_duelRivalAvatarPrefab(Clone)/_name/_name: 強打者"));
			_game.TapWhenShown("/DuelHelpWindow/OnTapCloseButton");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			_game.TapWhenShown("/GameItemSelectWindow/_closeButtonText");
		}

		[Fact]
		public void DuelIsPlayedAgainstTheRivalToItsCompleteAndResult()
		{
			OpenSpecialPractice();
			EnterDuel();
			_game.TapWhenShown("/DuelScene/_duelController/OnTapStartGame");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/rival/duel/prepare_start  {\"event_id\":2771,\"player_id\":10,\"rival_id\":2771", 300));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/rival/duel/start  {\"event_id\":2771,\"duel_token\":\"duel-token-2771\"", 300));
			// The pitching duel: a throw on each tap while the target moves, three throws.
			_game.TapWhenShown("/MiniGameUIScene/_common/_tap/_rectMessage", 120);
			SwingUntil(_game, "rival/duel/complete");
			Assert.Contains("POST /api/rival/duel/complete  {\"event_id\":2771,\"player_id\":10,\"ability_type\":6,\"damage_dealt\":", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("label /MiniGameUIScene/_common/_result/_duelResultPrefab(Clone)/PracticeAbilityViewer(Clone)/_abilityName: 控　球"));
			// The BP the reply granted.
			Assert.True(_game.ScreenShows("number /MiniGameUIScene/_common/_result/_duelResultPrefab(Clone)/_getBattlePoint/MiniGamePointObject(Clone)/_numberImage: 15"));
			_game.TapWhenShown("/MiniGameUIScene/_common/_result/_quitButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/duel/update_info event_id=2771", 300));
			Assert.True(_game.ScreenShows("tap /DuelScene/_duelController/OnTapStartGame"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void DuelGameListShowsAFirstGameWhoseRivalLevelIsNotKnownYet()
		{
			// No game played yet, and the first game's rival has no level in the reply.
			OpenSpecialPractice(server => {
				string list = Path.Combine(server, "member", "duel", "game_list.json");
				string text = File.ReadAllText(list);
				text = Regex.Replace(text, "\"previous_duel_game\": \\{[^}]*\\}", "\"previous_duel_game\": null");
				File.WriteAllText(list, text.Replace("\"duel_phase\": 1, \"npc_team_level\": 1, ", "\"duel_phase\": 1, "));
			});
			EnterDuel();
			_game.TapWhenShown("/DuelScene/_duelController/_uiController/_tournamentTimer");
			Assert.True(_game.ScreenShows("label /DuelGameListScene/_grid/DuelGameListItem0/_enemyName: 紅星隊"));
			// The row shows the unknown level's mark, and no level number.
			Assert.False(_game.ScreenShows("number /DuelGameListScene/_grid/DuelGameListItem0/_enemyLebel", 5));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void DuelStartWithTooLittleStaminaOpensTheRecovery()
		{
			AssertStartRefusedForStamina("duel", () => {
				EnterDuel();
				_game.TapWhenShown("/DuelScene/_duelController/OnTapStartGame");
			});
		}

		[Fact]
		public void DungeonIsPlayedWithTheChosenAbilityToItsCompleteAndResult()
		{
			OpenSpecialPractice();
			EnterDungeon();
			_game.TapWhenShown("/DungeonScene/OnTapStartDungeon");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/dungeon/prepare_start  {\"event_id\":2761,\"player_id\":10,\"ability_type\":6,\"selected_floor_num\":1", 300));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/dungeon/start  {\"event_id\":2761,\"token\":\"dungeon-token-2761\"", 300));
			// The floor's one bat: the first attack takes its counter, the second knocks it down and clears the floor.
			_game.Send("frames 300");
			_game.TapWhenShown(Attack);
			_game.Send("frames 200");
			_game.TapWhenShown(Attack);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/dungeon/complete  {\"event_id\":2761,\"token\":\"dungeon-token-2761\"", 300));
			Assert.True(_game.ScreenShows("number /DungeonScene/_uiController/_resultUI/_incentiveRoot/_gotBP: 30"));
			Assert.True(_game.ScreenShows("number /DungeonScene/_uiController/_resultUI/_incentiveRoot/_personalBPRanking/_afterRanking: 12"));
			// Back to the waiting screen once the result's animation is over: the dungeon is entered again.
			_game.Send("frames 900");
			_game.TapWhenShown("/DungeonScene/OnTapReturnWaiting");
			// The server's log grows on another thread: read it under its lock, as GameSession.WaitFor does.
			Func<int> entered = () => { lock (_game.ServerLog) return Regex.Matches(_game.ServerLog.ToString(), "dungeon/enter").Count; };
			for (int i = 0; i < 300 && entered() < 2; i++) Thread.Sleep(100);
			Assert.Equal(2, entered());
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void DungeonFallenMemberWhoRetiresCompletesTheFloorWithoutReviving()
		{
			OpenSpecialPractice(server => {
				string prepare = Path.Combine(server, "member", "dungeon", "prepare_start.json");
				File.WriteAllText(prepare, File.ReadAllText(prepare).Replace("[\"1:10:0\", \"2:5\", \"1:10:0\", \"4:0\"]", "[\"2:100\", \"3\"]"));
			});
			EnterDungeon();
			_game.TapWhenShown("/DungeonScene/OnTapStartDungeon");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/dungeon/start", 300));
			// The bat's blow takes all the member's hit points: the revive window opens, and the member retires.
			_game.Send("frames 300");
			_game.TapWhenShown(Attack);
			_game.TapWhenShown("/DungeonReviveWindow/OnTapReviveCancelButton");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: dungeon_retire_confirm_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/dungeon/complete  {\"event_id\":2761,\"token\":\"dungeon-token-2761\"", 300));
			Assert.True(_game.ScreenShows("number /DungeonScene/_uiController/_resultUI/_incentiveRoot/_gotBP:"));
			Assert.DoesNotContain("revive", _game.ServerLog.ToString());
		}

		[Fact]
		public void DungeonStartWithTooLittleStaminaOpensTheRecovery()
		{
			AssertStartRefusedForStamina("dungeon", () => {
				EnterDungeon();
				_game.TapWhenShown("/DungeonScene/OnTapStartDungeon");
			});
		}

		/// <summary>The team raid's snowball fight (its three throws let pass) beats the raid's boss: raid/team/complete
		/// answers it dead, the success and the result follow, and the result's next button goes back to the list.</summary>
		[Fact]
		public void TeamRaidWhoseBossIsBeatenShowsTheSuccessAndItsResult()
		{
			OpenSpecialPractice(server => {
				string complete = Path.Combine(server, "raid", "team", "complete.json");
				File.WriteAllText(complete, File.ReadAllText(complete).Replace("\"status\": 1, \"remain_life\": 950", "\"status\": 2, \"remain_life\": 0"));
			});
			_game.TapWhenShown(TeamRaid);
			_game.TapWhenShown("/PracticeTeamMultiRaidDetailScene/_startButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/MiniGameUIScene/_common/_tap/_rectMessage");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/team/complete  {\"event_id\":2801,\"raid_token\":\"raid-token-2821\",\"damage\":", 1200));
			Assert.True(_game.ScreenShows("label /TeamMultiRaidResultScene/_countLabel"));
			_game.TapWhenShown("/TeamMultiRaidResultScene/_nextButtonRoot");
			Assert.True(_game.ScreenShows("label " + Duel + "/_areaName: 投打對決"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}
	}

	[Collection("engine")]
	public class DungeonEnemyAvatarTests
	{
		readonly string _data = TestEngine.Start();

		/// <summary>The enemy's atlas comes from its bundle a few frames after the set-up: each part then draws its sprite from it.</summary>
		[Fact]
		public void EnemyPartsTakeTheirSpritesFromTheAtlasOnceItHasLoaded()
		{
			string bundle = Path.Combine(_data, "dungeon_avatar_7.unity3d");
			File.WriteAllText(bundle, "dungeon_avatar_7 UIAtlas\n");
			Beltelio.Assets.AssetBundleDatabase.Set("dungeon_avatar_7", 1, new Uri(bundle).AbsoluteUri);
			var avatar = new GameObject("enemy").AddComponent<DungeonEnemyAvatar>();
			var part = NGUITools.AddChild<DungeonEnemyAvatarParts>(avatar.gameObject);
			// The prefab's list of parts.
			typeof(DungeonEnemyAvatar).GetField("_parts", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(avatar, new List<DungeonEnemyAvatarParts> { part });

			avatar.SetUpWithAssetBundle(7);

			Assert.True(TestEngine.StepUntil(() => part.GetComponent<UISprite>() != null && part.GetComponent<UISprite>().atlas != null));
			Assert.Equal("7_", part.GetComponent<UISprite>().spriteName);
		}
	}

	[Collection("engine")]
	public class TeamShowdownRareSchoolPlayerAvatarTests
	{
		public TeamShowdownRareSchoolPlayerAvatarTests()
		{
			TestEngine.Start();
		}

		/// <summary>The rare school's entrance run swaps in the event's run texture and plays the rare-school run, not the plain run.</summary>
		[Fact]
		public void TheEntranceRunPlaysTheRareSchoolRun()
		{
			TeamShowdownLogic.Setup(2781, 10);
			var rival = new GameObject("rareSchool").AddComponent<TeamShowdownRareSchoolPlayerAvatar>();
			var player = new GameObject("player").AddComponent<PlayerAvatarAnimation>();
			// The prefab's avatar and material replacer.
			typeof(TeamShowdownAvatar).GetField("_playerAvatarAnimation", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rival, player);
			typeof(TeamShowdownRareSchoolPlayerAvatar).GetField("_materialReplacer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rival, rival.gameObject.AddComponent<AvatarMaterialReplacer>());

			rival.PlayRareSchoolRun();

			Assert.Equal("RareSchoolRun", player.lastAnimationName);
		}
	}
}
