using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Town's school: its badges' requests, the library's buttons, the school guide's way to the leader's top and its screens, and the infirmary.</summary>
	public sealed class SchoolTests : GameTest
	{
		/// <summary>From the member's login to Town's school.</summary>
		void OpenSchool()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
		}

		[Fact]
		public void MemberOpensTheLibraryAndTheLeadersTop()
		{
			OpenSchool();
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/friend/requests_count_info"));

			// The library's fourth button is the game newspaper.
			_game.TapWhenShown("/SchoolScene/_helpButton");
			_game.TapWhenShown("/LibraryScene/_button3");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/archive/list"));
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_game_archive"));
			_game.TapWhenShown("/CommonScene/_backButton");
			_game.TapWhenShown("/CommonScene/_backButton");

			_game.TapWhenShown("/SchoolScene/_schoolGuideButton");
			_game.TapWhenShown("/SchoolGuideScene/_leaderTopButtonObj");
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: leader_top_serif_default"));
			_game.TapWhenShown("/LeaderTopScene/OnTapScoutList");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/scout/scouted_list_info"));
			Assert.DoesNotContain("Exception:", _game.Log.ToString());
		}

		[Fact]
		public void MemberRecoversStaminaInTheInfirmary()
		{
			OpenSchool();
			_game.TapWhenShown("/SchoolScene/_infirmaryButton");
			_game.TapWhenShown("/InfirmaryScene/_recoverButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/player/recover_stamina"));
			// The recovery's animation ends on the full bar, the count the reply gave and the coach's talk.
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: infirmary_chara_message_full"));
			Assert.True(_game.ScreenShows("label /InfirmaryScene/_stamina/_staminaLabel: 100/100"));
			Assert.True(_game.ScreenShows("label /InfirmaryScene/_remainCount: 2"));
			Assert.DoesNotContain("Exception:", _game.Log.ToString());
		}
	}
}
