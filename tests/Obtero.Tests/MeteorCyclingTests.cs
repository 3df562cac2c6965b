using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Mini-games: the meteor and cycling rows of the special practice list.</summary>
	public sealed class MeteorCyclingTests : GameTest
	{
		const string Rows = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem";
		const string MeteorRow = "00000004";
		const string CyclingRow = "00000006";
		const string ShotButton = "/MeteorScene/_meteorController/_shotButton";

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

		/// <summary>Two plays: a tap fires one shot that breaks nothing (meteor/update_info with one ball and no bricks); the
		/// button held two seconds fires on and breaks the meteors, and meteor/collect carries each with its points, whose BP
		/// then shows.</summary>
		[Fact]
		public void MeteorsBrokenWhileTheButtonIsHeldAreCollectedWithTheirPoints()
		{
			OpenRow(MeteorRow);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/meteor/enter  {\"event_id\":2901,\"player_id\":10", 300));
			_game.TapWhenShown("/MeteorHelpWindow/OnTapCloseButton");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			Assert.True(_game.ScreenShows("number /MeteorScene/_meteorController/_uiController/_ballCountUI/_numberImage: 30"));
			_game.TapWhenShown(ShotButton);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"total_consumed_ball\":1,\"user_event_fever_expire_at\":null,\"clear_bonus\":0,\"chance_count\":0,\"destroyed_meteor_bricks\":[]"));
			_game.Send("press " + ShotButton + " 320 700");
			_game.Send("frames 60");
			_game.Send("release " + ShotButton);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/meteor/collect  {\"meteor_result\":{\"ability_type\":6,"));
			string sent = _game.ServerLog.ToString();
			sent = sent.Substring(sent.IndexOf("POST /api/meteor/collect"));
			Assert.Contains(",\"fever\":0,\"friend\":0,\"point\":100}", sent.Substring(0, sent.IndexOf('\n')));
			Assert.True(_game.ScreenShows("label /MeteorScene/_meteorController/_uiController/_bp/_number: 300"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>From the cycling row to its stage's waiting screen (cycling/enter), past the help and the ability choice.</summary>
		void OpenCycling(Action<string> edit = null)
		{
			OpenRow(CyclingRow, edit);
			_game.TapWhenShown("/PracticeListScene/_practiceStageList/itemContainerTable/PracticeListStageItem00000000");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cycling/enter  {\"event_id\":2951,\"practice_id\":4,\"player_id\":10", 300));
			_game.TapWhenShown("/CyclingHelpWindow/OnTapCloseButton");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
		}

		/// <summary>The start prepares and starts the ride with the chosen ability; the ride runs its course to the goal, and
		/// cycling/complete carries its point and items, then the result speaks.</summary>
		[Fact]
		public void TheRideRunsToItsResult()
		{
			OpenCycling();
			_game.TapWhenShown("/CyclingUIScene/OnStartButtonClick");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cycling/prepare_start  {\"event_id\":2951,\"practice_id\":4,\"ability_type\":6,\"cutie_id\":201,\"is_use_amulet\":false"));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cycling/start  {\"event_id\":2951,\"token\":\"cycling-token-2951\""));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cycling/complete  {\"event_id\":2951,\"token\":\"cycling-token-2951\",\"point\":0,\"raw_point\":0,\"acquired_item_ids\":[]", 1200));
			Assert.True(_game.ScreenShows("label /CyclingUIScene/uIController/_resultUI/_talkController/_charaCutin/_fukidashi/serifText/label: 山田太郎，騎得真好！"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>Today's news links the ride's cutie ranking: GET event/cutie/info, the member's cutie with its rank and points.</summary>
		[Fact]
		public void TheNewsOpensTheRidesCutieRanking()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_newsButton");
			_game.TapWhenShown("/NewsScene/_listContainer/itemContainerTable/NewsSubjectListItem00000000");
			_game.TapWhenShown("/NewsScene/_secondaryDetail/_xmlTextPanel/body/XMLItem0005");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/event/cutie/info event_id=2951&term_number=1"));
			Assert.True(_game.ScreenShows("label /CyclingCutieRankingTopScene/_cutieName: 小桃"));
			Assert.True(_game.ScreenShows("number /CyclingCutieRankingTopScene/_point: 120"));
		}

		/// <summary>The ride's stage wants more stamina than the member's 40: the start opens the recovery, and no ride is prepared.</summary>
		[Fact]
		public void TooLittleStaminaOpensTheRecoveryInsteadOfTheRide()
		{
			OpenCycling(data => {
				string enter = Path.Combine(data, "cycling", "enter.json");
				File.WriteAllText(enter, File.ReadAllText(enter).Replace("\"necessary_physical\": 10,", "\"necessary_physical\": 200,"));
			});
			_game.TapWhenShown("/CyclingUIScene/OnStartButtonClick");
			Assert.True(_game.ScreenShows("/RecoveryPhysicalWindow/_dialog/titleLabel: recovery_physical_window_title"));
			Assert.DoesNotContain("cycling/prepare_start", _game.ServerLog.ToString());
		}
	}
}
