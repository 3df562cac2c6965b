using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Mini-games: the meteor and cycling rows of the special practice list.</summary>
	public sealed class MeteorCyclingTests : GameTest
	{
		const string Rows = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem";
		const string MeteorRow = "00000004";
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
		/// button held two seconds fires on and breaks the three meteors, and meteor/collect carries each with its points, whose
		/// BP then shows.</summary>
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
			Assert.Contains("\"destroyed_meteor_bricks\":[{\"mk\":1,\"fever\":0,\"friend\":0,\"point\":100},{\"mk\":2,\"fever\":0,\"friend\":0,\"point\":100},{\"mk\":3,\"fever\":0,\"friend\":0,\"point\":100}]", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("label /MeteorScene/_meteorController/_uiController/_bp/_number: 300"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}
	}
}
