using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>League games: a member opens the game top from Town, sees today's game and opens it, which fetches its teams.</summary>
	public sealed class GameTests : GameTest
	{
		[Fact]
		public void MemberOpensTodaysGameFromTheGameTop()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_gameButton");

			// Today's game from the member's game/list: the other team's name on the game top.
			string other = GameSession.Data("member/game/list.json")["games"][0]["other_team"]["name"].ToString();
			Assert.True(_game.ScreenShows("label /GameTopScene/_gameListItem/_teamNameLabel: " + other));

			_game.TapWhenShown("/GameTopScene/_gameListItem/_showGameRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/teams game_id=1001", 300));
			Assert.True(_game.ScreenShows("tap /GameMainScene/_gameSummaryUIController/_pauseButton"));
		}
	}
}
