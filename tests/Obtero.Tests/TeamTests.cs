using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Team: a member opens the team board from My Page and posts a typed message to the timeline.</summary>
	public sealed class TeamTests : GameTest
	{
		[Fact]
		public void MemberPostsATypedMessageToTheTeamBoard()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/MyPageMainScene/_teamDoorSprite");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/timeline/update_info", 300));
			// The reply's first post shows on the board.
			Assert.True(_game.ScreenShows("今天也加油！"));

			// The static submit reply is the member's own post of the same words.
			string message = GameSession.Data("team/timeline/submit.json")["team_timelines"][0]["message"].ToString();
			Assert.True(_game.ScreenShows("input /TeamBoardScene/_dtRoot/_dtFooter/_input"));
			_game.Send("type /TeamBoardScene/_dtRoot/_dtFooter/_input " + message);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/timeline/submit", 300));
			Assert.Contains("\"message\":\"" + message + "\"", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows(message));
		}

		/// <summary>Town, School, the school guide: the member opens the guide past its board.</summary>
		void OpenSchoolGuide()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_schoolGuideButton");
			while (_game.ScreenShows("tap /ExplanationBoardScene/_buttonRoot", 5))
			{
				_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			}
		}

		[Fact]
		public void MemberCreatesTheChosenSchoolsTeamAndLeadsIt()
		{
			OpenSchoolGuide();
			_game.TapWhenShown("/SchoolGuideScene/OnTapTeamCreate");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/list_candidate_info", 300));
			// The second school of the candidates.
			_game.TapWhenShown("/TeamCreateSelectScene/_teamList/itemContainerTable/TeamCandidateListItem00000001");
			Assert.True(_game.ScreenShows("/TeamCreateConfirmScene/_listItem/_teamNameLabel: 白鷺"));
			_game.TapWhenShown("/TeamCreateConfirmScene/OnTapCreate");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/create", 300));
			Assert.Contains("\"team_name_id\":12,\"team_name_num\":1,\"block_id\":1", _game.ServerLog.ToString());
			_game.TapWhenShown("/TeamCreateCompleteScene/OnTapNext");
			Assert.True(_game.ScreenShows("leader_top_serif_default"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}
	}
}
