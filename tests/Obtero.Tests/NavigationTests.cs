using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The navigation: a member goes to Town by its tab, into a building, back to My Page by its tab, and taps on My Page.</summary>
	public sealed class NavigationTests : GameTest
	{
		[Fact]
		public void MemberGoesToTownAndABuildingThenBackToMyPageAndItsMail()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");

			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_collectionButton");
			Assert.True(_game.ScreenShows("tap /CollectionTopScene/_myCollectionButton"));

			// The My Page tab fetches My Page again, this time without today's news.
			_game.TapWhenShown("/CommonScene/_myPageTab");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/mypage os_type=2&is_today_news_pop_up=0", 300));
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite");
			string team = GameSession.Data("mypage.json")["team"]["name"].ToString();
			Assert.True(_game.ScreenShows("label /MyPageMainScene/_teamName: " + team));

			_game.TapWhenShown("/MyPageMainScene/_mailButton");
			Assert.True(_game.ScreenShows("label /RecentMailScene/_noticeMessage"));
			_game.TapWhenShown("/CommonScene/_backButton");
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite");
			Assert.True(_game.ScreenShows("tap /MyPageMainScene/_mailButton"));
		}

		[Fact]
		public void ABannerLinkingOnlyAWebPageOpensIt()
		{
			_game.Launch(member: true, edit: Replace("android/startup.json", "\"link\": \"GachaTopScene\",", "\"link\": \"{\\\"url\\\": \\\"https://example.com/\\\", \\\"scene\\\": null}\","));
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/MyPageMainScene/_pageManager/BannerPageContent_000");
			Assert.True(GameSession.WaitFor(_game.Log, "[Application.OpenURL] https://example.com/"));
		}
	}
}
