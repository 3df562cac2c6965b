using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>League games: a member opens the game top from Town, sees today's game and opens it, which fetches its teams, and cheers in its timeline.</summary>
	public sealed class GameTests : GameTest
	{
		/// <summary>The member logs in and goes from Town to the building given.</summary>
		void OpenFromTown(string building)
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/" + building);
		}

		[Fact]
		public void MemberOpensTodaysGameAndCheersInItsTimeline()
		{
			OpenFromTown("_gameButton");

			// Today's game from the member's game/list: the other team's name on the game top.
			string other = GameSession.Data("member/game/list.json")["games"][0]["other_team"]["name"].ToString();
			Assert.True(_game.ScreenShows("label /GameTopScene/_gameListItem/_teamNameLabel: " + other));

			_game.TapWhenShown("/GameTopScene/_gameListItem/_showGameRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/teams game_id=1001", 300));
			// The game has begun: its members are announced and the timeline opens, where the member cheers in a message.
			Assert.True(_game.ScreenShows("input /GameMainTimelineScene/_dtRoot/_dtFooter/_input"));
			_game.Send("frames 90");
			_game.Send("type /GameMainTimelineScene/_dtRoot/_dtFooter/_input 加油！青空！");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/game/timeline/submit  {\"action_type\":2,\"action_id\":0,\"message\":\"加油！青空！\"", 300));
			Assert.True(_game.ScreenShows("/TimelineListItemPartsMessage(Clone)/_text: [000000]加油！青空！[-]"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TodaysGamesLeadToPastGamesOfTheDayBefore()
		{
			OpenFromTown("_gameButton");
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			Assert.True(_game.ScreenShows("label /GameListScene/_listContainer/itemContainerTable/TodayGameListItem00000000/_teamNameLabel: 若葉"));

			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/history date=", 300));
			Assert.True(_game.ScreenShows("label /GameHistoryScene/_listContainer/itemContainerTable/GameListItem00000000/_teamNameLabel: 若葉"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void YesterdaysGameOpensItsResult()
		{
			OpenFromTown("_gameButton");
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			_game.TapWhenShown("/GameHistoryScene/_listContainer/itemContainerTable/GameListItem00000000/_showResultLargeButtonRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/innings game_id=1000", 300));
			Assert.True(_game.ScreenShows("label /GameResultScene/_headlineDataView/_fieldFirstTeamName: 若葉"));
			Assert.True(_game.ScreenShows("tap /GameResultScene/OnTapGameProgressButton"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheLibrarysNewspapersListTheSeasonsArchive()
		{
			OpenFromTown("_schoolButton");
			_game.TapWhenShown("/SchoolScene/_helpButton");
			_game.TapWhenShown("/LibraryScene/_button3");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/archive/list", 300));
			Assert.True(_game.ScreenShows("tap /GameArchiveListScene/_listContainer/itemContainerTable/TextListItem00000000"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}
	}
}
