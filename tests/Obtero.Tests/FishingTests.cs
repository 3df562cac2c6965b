using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Fishing: the member opens the team's fishing from the special practice list and enters the fishing ground.</summary>
	public sealed class FishingTests : GameTest
	{
		/// <summary>From the member's login to the fishing detail (practice/list's fishing_practice).</summary>
		void OpenFishing(Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_practiceTab");
			_game.TapWhenShown("/PracticeListScene/OnSpecialPracticeButtonClick");
			_game.TapWhenShown("/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000001");
			Assert.True(_game.ScreenShows("label /PracticeTeamFishingDetailScene/_areaName: practice_list_team_fishing_detail"));
		}

		[Fact]
		public void MemberEntersTheTeamsFishingGround()
		{
			OpenFishing();
			_game.TapWhenShown("/PracticeTeamFishingDetailScene/_startButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/enter  {\"event_id\":2851"));
			Assert.True(_game.ScreenShows("tap /FishingScene/"));
		}
	}
}
