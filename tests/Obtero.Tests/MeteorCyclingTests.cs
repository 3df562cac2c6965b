using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Mini-games: the meteor and cycling rows of the special practice list (after the snowball fight, fishing and Corps).</summary>
	public sealed class MeteorCyclingTests : GameTest
	{
		const string Rows = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem";

		/// <summary>From the member's login to the special practice list, then its row.</summary>
		void OpenRow(string row, Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_practiceTab");
			_game.TapWhenShown("/PracticeListScene/OnSpecialPracticeButtonClick");
			_game.TapWhenShown(Rows + row);
		}

		/// <summary>Holds the shot button at a screen position for the frames, then lets it go.</summary>
		void HoldShot(int frames)
		{
			_game.Send("press /MeteorScene/_meteorController/_shotButton 320 700");
			_game.Send("frames " + frames);
			_game.Send("release /MeteorScene/_meteorController/_shotButton");
		}

		/// <summary>A tap fires one shot; held, the button fires on, and the update carries the broken meteors' points.</summary>
		[Fact]
		public void MemberShootsMeteorsWhileHoldingTheButton()
		{
			OpenRow("00000003");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/meteor/enter  {\"event_id\":2901,\"player_id\":10", 300));
			_game.TapWhenShown("/MeteorHelpWindow/OnTapCloseButton");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			Assert.True(_game.ScreenShows("number /MeteorScene/_meteorController/_uiController/_ballCountUI/_numberImage: 30"));
			_game.TapWhenShown("/MeteorScene/_meteorController/_shotButton");
			// A tap is one shot: the ball is spent, and no meteor breaks.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"total_consumed_ball\":1,\"user_event_fever_expire_at\":null,\"clear_bonus\":0,\"chance_count\":0,\"destroyed_meteor_bricks\":[]"));
			Assert.True(_game.ScreenShows("number /MeteorScene/_meteorController/_uiController/_ballCountUI/_numberImage: 29"));
			// Held for two seconds it fires on: meteors break, each sent with its points, and the balls it spent are gone.
			HoldShot(60);
			Assert.True(GameSession.WaitFor(_game.ServerLog, ",\"point\":100}"));
			string sent = _game.ServerLog.ToString();
			sent = sent.Substring(sent.LastIndexOf("\"total_consumed_ball\":") + 22);
			Assert.True(int.Parse(sent.Substring(0, sent.IndexOf(','))) > 1);
			Assert.True(_game.ScreenShows("_ballCountUI/_numberImage: "));
			string shown;
			lock (_game.Output) shown = _game.Output.ToString();
			shown = shown.Substring(shown.IndexOf("_ballCountUI/_numberImage: ") + 27);
			Assert.True(int.Parse(shown.Substring(0, shown.IndexOf('\n')).Trim()) < 29);
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>The ride's stage wants more stamina than the member's 40: the start opens the recovery, and no ride is prepared.</summary>
		[Fact]
		public void TooLittleStaminaOpensTheRecoveryInsteadOfTheRide()
		{
			OpenRow("00000004", data => {
				string enter = Path.Combine(data, "cycling", "enter.json");
				File.WriteAllText(enter, File.ReadAllText(enter).Replace("\"necessary_physical\": 10,", "\"necessary_physical\": 200,"));
			});
			_game.TapWhenShown("/PracticeListScene/_practiceStageList/itemContainerTable/PracticeListStageItem00000000");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cycling/enter  {\"event_id\":2951,\"practice_id\":4,\"player_id\":10", 300));
			_game.TapWhenShown("/CyclingHelpWindow/OnTapCloseButton");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			_game.TapWhenShown("/CyclingUIScene/OnStartButtonClick");
			Assert.True(_game.ScreenShows("/RecoveryPhysicalWindow/_dialog/titleLabel: recovery_physical_window_title"));
			Assert.DoesNotContain("cycling/prepare_start", _game.ServerLog.ToString());
		}
	}
}
