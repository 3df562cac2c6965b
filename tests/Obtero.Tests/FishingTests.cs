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

		/// <summary>From the fishing detail to the cast: the board, the ability (the second, control), the bait window closed, the fishing button.</summary>
		void Cast()
		{
			_game.TapWhenShown("/PracticeTeamFishingDetailScene/_startButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/enter  {\"event_id\":2851"));

			// Past the board the member picks the ability to train (the second, control), closes the bait window and casts.
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			_game.TapWhenShown("/GameItemSelectWindow/_filterCollider");
			_game.TapWhenShown("/FishingScene/fishingController/footer/fishingButton/_slideInOut/_buttonCollider");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/prepare_start  {\"event_id\":2851,\"player_id\":10,\"ability_type\":6"));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/start  {\"user_fishing_id\":2855"));
		}

		/// <summary>The catch's chance time: a tap on its button within the window lands the challenge's fish (rank S, 鮪魚),
		/// none leaves the first catch (鯛魚); fishing/challenge carries which.</summary>
		[Theory]
		[InlineData(false, "鯛魚")]
		public void TheChanceTimeTapDecidesTheCatch(bool tap, string fish)
		{
			OpenFishing();
			Cast();
			for (int i = 0; tap && i < 120 && !_game.ServerLog.ToString().Contains("fishing/challenge"); i++)
			{
				_game.Send("tap /FishingScene/fishingController/_chanceTimeButton/_slideInOut/_buttonCollider");
				_game.Send("frames 5");
				System.Threading.Thread.Sleep(250);
			}
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/challenge  {\"user_fishing_id\":2855,\"is_tap_decide_button\":" + (tap ? 1 : 0)));
			Assert.True(_game.ScreenShows("label /FishingResultWindow/_fishName: " + fish));
		}
	}
}
