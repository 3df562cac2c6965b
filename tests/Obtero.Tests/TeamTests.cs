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
	}
}
