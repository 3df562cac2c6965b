/*
 * UI tests for friendship episodes opened from a link in the first article of today's news. A
 * member session logs in, opens that article and taps its link. One test follows the theme and
 * episode lists to an episode fetched from the server and then navigates back. The other rewrites
 * the article's link to an unknown episode and checks that the load is cancelled.
 */
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Friendship episodes, reached through the link in today's news article.</summary>
	public sealed class EpisodeTests : GameTest
	{
		/// <summary>
		/// Path prefix of the article body's items. XMLItem0001 is the episode link.
		/// </summary>
		const string Article = "/TodayNewsDialogWindow/_detail/_xmlTextPanel/body/";

		void OpenTheArticle()
		{
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_listContainer/itemContainerTable/SubjectListItem00000000", 120);
		}

		[Fact]
		public void ALinkOpensAnEpisodeAndShowsItsBody()
		{
			_game.Launch(member: true);
			OpenTheArticle();
			_game.TapWhenShown(Article + "XMLItem0001");
			_game.TapWhenShown("/FriendshipEpisodeThemeListScene/_listContainer/itemContainerTable/TextListItem00000000");
			_game.TapWhenShown("/FriendshipEpisodeListScene/_listContainer/itemContainerTable/TextListItem00000001");

			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/episode/friendship friendship_episode_id=2", 300));
			string body = GameSession.Data("episode/friendship.json")["body"].ToString();
			// Takes the text between the first <div> and </div>, and the 5 skips the tag itself.
			// For "<div>abc</div>" the start is 5 and the length is 8 - 0 - 5 = 3, which gives
			// "abc".
			string line = body.Substring(body.IndexOf("<div>") + 5, body.IndexOf("</div>") - body.IndexOf("<div>") - 5);
			Assert.True(_game.ScreenShows("label /FriendshipEpisodeScene/_xmlTextPanel/body/XMLItem0000/label: [ffffff]" + line));
			Assert.True(_game.ScreenShows("label /FriendshipEpisodeScene/_titleLabel: 雨中的延長賽", 5));

			// The earlier episode, then back to the one before it and back to the list.
			_game.TapWhenShown("/FriendshipEpisodeScene/_prevButton");
			Assert.True(_game.ScreenShows("label /FriendshipEpisodeScene/_titleLabel: 最後一球"));
			_game.TapWhenShown("/CommonScene/_backButton");
			Assert.True(_game.ScreenShows("label /FriendshipEpisodeScene/_titleLabel: 雨中的延長賽"));
			_game.TapWhenShown("/CommonScene/_backButton");
			Assert.True(_game.ScreenShows("tap /FriendshipEpisodeThemeListScene/_listContainer/itemContainerTable/TextListItem00000000"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AnUnknownEpisodeCancelsItsLoad()
		{
			_game.Launch(member: true, edit: dir =>
			{
				string detail = Path.Combine(dir, "news", "detail.json");
				// The link's target becomes FriendshipEpisodeScene with parameter 99.
				File.WriteAllText(detail, File.ReadAllText(detail).Replace("FriendshipEpisodeThemeListScene", "FriendshipEpisodeScene?99"));
			});
			OpenTheArticle();
			_game.TapWhenShown(Article + "XMLItem0001");
			// WaitFor returning false means no exception reached the output within the wait of
			// 100.
			Assert.False(GameSession.WaitFor(_game.Output, "Exception", 100));

			// My Page stays, with no episode screen over it and nothing asked of the server.
			string team = GameSession.Data("mypage.json")["team"]["name"].ToString();
			Assert.True(_game.ScreenShows("label /MyPageMainScene/_teamName: " + team));
			Assert.DoesNotContain("/FriendshipEpisodeScene/", _game.Output.ToString());
			Assert.DoesNotContain("episode/friendship", _game.ServerLog.ToString());
		}
	}
}
