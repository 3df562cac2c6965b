using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Mini-games: the member opens the special practice list and starts the team's snowball fight.</summary>
	public sealed class MiniGameTests : GameTest
	{
		/// <summary>From the member's login to the snowball fight's detail (raid/team/detail).</summary>
		void OpenSnowballFight(Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_practiceTab");
			_game.TapWhenShown("/PracticeListScene/OnSpecialPracticeButtonClick");
			_game.TapWhenShown("/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000000");
			string raid = GameSession.Data("client_data.json")["multi_raids"][0]["name"].ToString();
			Assert.True(_game.ScreenShows("label /PracticeTeamMultiRaidDetailScene/_nameLabel: " + raid));
		}

		[Fact]
		public void MemberStartsTheTeamsSnowballFight()
		{
			OpenSnowballFight();
			_game.TapWhenShown("/PracticeTeamMultiRaidDetailScene/_startButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/team/prepare_start  {\"event_id\":2801,\"team_multi_raid_id\":2821"));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/team/start  {\"event_id\":2801,\"raid_token\":\"raid-token-2821\""));
			Assert.True(_game.ScreenShows("label /ExplanationBoardScene/_titleLabel: explanation_board_minigame_snowball_title"));

			// Past the board the game opens on the mini-game UI; the team raid gives the snowball fight no throws of
			// its own (RaidTeamService.OnStartSuccess), so it reports at once what it scored.
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/team/complete  {\"event_id\":2801,\"raid_token\":\"raid-token-2821\",\"damage\":0,\"success_count\":0"));
		}

		[Fact]
		public void TooLittleStaminaOpensTheRecoveryInsteadOfTheSnowballFight()
		{
			OpenSnowballFight(data => {
				string clientData = Path.Combine(data, "client_data.json");
				File.WriteAllText(clientData, File.ReadAllText(clientData).Replace("\"necessary_physical\": 10,\n\t\t\t\"parameters\"", "\"necessary_physical\": 200,\n\t\t\t\"parameters\""));
			});
			_game.TapWhenShown("/PracticeTeamMultiRaidDetailScene/_startButton");
			Assert.True(_game.ScreenShows("/RecoveryPhysicalWindow/_dialog/titleLabel: recovery_physical_window_title"));
			Assert.DoesNotContain("raid/team/prepare_start", _game.ServerLog.ToString());
		}
	}
}
