using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The event stages other than Corps, entered from the special practice list.</summary>
	public sealed class EventStageTests : GameTest
	{
		const string Duel = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000003";
		const string Dungeon = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000005";
		const string Attack = "/DungeonScene/_battleController/OnPlayerAttack";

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

		[Fact]
		public void DuelIsEnteredAndStartedAgainstTheRivalAndHandsOverToItsMiniGame()
		{
			OpenSpecialPractice();
			Assert.True(_game.ScreenShows("label " + Duel + "/_areaName: 投打對決"));
			_game.TapWhenShown(Duel);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/duel/enter  {\"event_id\":2771,\"player_id\":10", 300));
			Assert.True(_game.ScreenShows("label /DuelScene/_duelController/_rivalController/_duelRivalAvatarPrefab(Clone)/_name/_name: 強打者"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
			_game.TapWhenShown("/DuelScene/_duelController/OnTapStartGame");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/rival/duel/prepare_start  {\"event_id\":2771,\"player_id\":10,\"rival_id\":2771", 300));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/rival/duel/start  {\"event_id\":2771,\"duel_token\":\"duel-token-2771\"", 300));
			Assert.True(_game.ScreenShows("/MiniGameUIScene/"));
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
			for (int i = 0; i < 300 && Regex.Matches(_game.ServerLog.ToString(), "dungeon/enter").Count < 2; i++) Thread.Sleep(100);
			Assert.Equal(2, Regex.Matches(_game.ServerLog.ToString(), "dungeon/enter").Count);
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
			OpenSpecialPractice(server => {
				string enter = Path.Combine(server, "member", "dungeon", "enter.json");
				File.WriteAllText(enter, File.ReadAllText(enter).Replace("\"need_physical\": 10", "\"need_physical\": 200"));
			});
			EnterDungeon();
			_game.TapWhenShown("/DungeonScene/OnTapStartDungeon");
			Assert.True(_game.ScreenShows("RecoveryPhysicalWindow"));
			Assert.DoesNotContain("dungeon/prepare_start", _game.ServerLog.ToString());
		}
	}
}
