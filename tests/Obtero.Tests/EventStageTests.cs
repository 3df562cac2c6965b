using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The event stages other than Corps, entered from the special practice list.</summary>
	public sealed class EventStageTests : GameTest
	{
		const string TeamRaid = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000000";
		const string Duel = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000003";
		const string Dungeon = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000005";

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

		/// <summary>Enters the Duel stage, closes its help, picks control and no game item.</summary>
		void EnterDuel()
		{
			Assert.True(_game.ScreenShows("label " + Duel + "/_areaName: 投打對決"));
			_game.TapWhenShown(Duel);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/duel/enter  {\"event_id\":2771,\"player_id\":10", 300));
			Assert.True(_game.ScreenShows("label /DuelScene/_duelController/_rivalController/_duelRivalAvatarPrefab(Clone)/_name/_name: 強打者"));
			_game.TapWhenShown("/DuelHelpWindow/OnTapCloseButton");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			_game.TapWhenShown("/GameItemSelectWindow/_filterCollider");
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
			for (int i = 0; i < 400 && !_game.ServerLog.ToString().Contains("rival/duel/complete"); i++)
			{
				_game.Send("tap /MiniGameUIScene/_common/_tap/_buttonMessage");
				_game.Send("frames 8");
				System.Threading.Thread.Sleep(300);
			}
			Assert.Contains("POST /api/rival/duel/complete  {\"event_id\":2771,\"player_id\":10,\"ability_type\":6,\"damage_dealt\":", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("label /MiniGameUIScene/_common/_result/_duelResultPrefab(Clone)/PracticeAbilityViewer(Clone)/_abilityName: 控　球"));
			// The BP the reply granted.
			Assert.True(_game.ScreenShows("number /MiniGameUIScene/_common/_result/_duelResultPrefab(Clone)/_getBattlePoint/MiniGamePointObject(Clone)/_numberImage: 15"));
			_game.TapWhenShown("/MiniGameUIScene/_common/_result/_quitButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/duel/update_info event_id=2771", 300));
			Assert.True(_game.ScreenShows("tap /DuelScene/_duelController/OnTapStartGame"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>The stage's enter reply asks more stamina than the member has: its start opens the recovery and sends nothing.</summary>
		void StartWithTooLittleStamina(string stage, Action enter, string start)
		{
			OpenSpecialPractice(server => {
				string file = Path.Combine(server, "member", stage, "enter.json");
				File.WriteAllText(file, File.ReadAllText(file).Replace("\"need_physical\": 10", "\"need_physical\": 200"));
			});
			enter();
			_game.TapWhenShown(start);
			Assert.True(_game.ScreenShows("RecoveryPhysicalWindow"));
			Assert.DoesNotContain(stage + "/prepare_start", _game.ServerLog.ToString());
		}

		[Fact]
		public void DuelStartWithTooLittleStaminaOpensTheRecovery()
		{
			StartWithTooLittleStamina("duel", EnterDuel, "/DuelScene/_duelController/OnTapStartGame");
		}

		[Fact]
		public void DungeonIsEnteredAndStartedWithTheChosenAbility()
		{
			OpenSpecialPractice();
			EnterDungeon();
			Assert.DoesNotContain("Exception", _game.Log.ToString());
			_game.TapWhenShown("/DungeonScene/OnTapStartDungeon");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/dungeon/prepare_start  {\"event_id\":2761,\"player_id\":10,\"ability_type\":6,\"selected_floor_num\":1", 300));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/dungeon/start  {\"event_id\":2761,\"token\":\"dungeon-token-2761\"", 300));
		}

		[Fact]
		public void DungeonStartWithTooLittleStaminaOpensTheRecovery()
		{
			StartWithTooLittleStamina("dungeon", EnterDungeon, "/DungeonScene/OnTapStartDungeon");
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
}
