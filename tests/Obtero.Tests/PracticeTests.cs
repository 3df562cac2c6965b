using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Practice: the member opens the Practice tab, is refused a locked stage, picks a stage and a facility and starts it.</summary>
	public sealed class PracticeTests : GameTest
	{
		[Fact]
		public void MemberPicksAStageAndAFacilityAndStartsThePractice()
		{
			const string list = "/PracticeListScene/_practiceStageList/itemContainerTable/PracticeListStageItem0000000";
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_practiceTab");
			_game.TapWhenShown("/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000000");

			// The locked second stage tells why instead of opening.
			_game.TapWhenShown(list + "1");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: practice_lock_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");

			_game.TapWhenShown(list + "0");
			Assert.True(_game.ScreenShows("label /PracticeFacilityScene/_facilityItem0/_facilityName: 打擊練習機"));
			_game.TapWhenShown("/PracticeFacilityScene/_facilityItem0");
			_game.TapWhenShown("/PracticeFacilityScene/_nextButton");
			_game.TapWhenShown("/PracticePairTrainingSelectScene/_startButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/practice/prepare_start  {\"practice_id\":1,\"player_id\":10,\"user_facility_ids\":[11]"));
		}
	}
}
