using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The start: a new user registers, and a member logs in.</summary>
	public sealed class StartTests : IDisposable
	{
		readonly GameSession _game = new GameSession();

		public void Dispose()
		{
			_game.Dispose();
		}

		[Fact]
		public void NewUserRegistersChoosesATeamAndReachesMyPage()
		{
			_game.Launch();
			_game.TapWhenShown("/TopScene/_tapToStart");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/pre_signup", 300));

			_game.TapWhenShown("/TalkLargeScene/_button/button");
			_game.TapWhenShown("/RegisterAvatarScene/avatarSelector/_avatarContainer/_avatarSelectorPrefab(Clone)1");
			_game.TapWhenShown("/RegisterScene/_okButton/button");
			_game.TapWhenShown("/RegisterPositionScene/_pitcherButton");
			_game.TapWhenShown("/RegisterScene/_okButton/button");

			// The name screen refuses OK while the name is empty.
			Assert.True(_game.ScreenShows("input /RegisterNameScene/_nameInput"));
			_game.Send("frames 30");
			_game.Send("tap /RegisterScene/_okButton/button");
			Assert.True(GameSession.WaitFor(_game.Output, "not tappable now: /RegisterScene/_okButton/button", 50));
			_game.Send("type /RegisterNameScene/_nameInput 山田太郎");
			_game.TapWhenShown("/RegisterScene/_okButton/button");
			Assert.True(_game.ScreenShows("/RegisterAvatarConfirmScene/"));
			_game.TapWhenShown("/RegisterScene/_okButton/button");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/signup", 300));
			Assert.Contains("\"user_name\":\"山田太郎\"", _game.ServerLog.ToString());

			_game.TapWhenShown("/TalkLargeScene/_talk");
			_game.TapWhenShown("/RegisterFarmsSelectScene/_selectionRoot/_decideButton");
			_game.TapWhenShown("/TalkLargeScene/_button/button");
			_game.TapWhenShown("/RegisterBeginnerEnqueteScene/_enqueteList/itemContainerTable/RegisterBeginnerEnqueteItem00000000");
			_game.Send("frames 60");
			_game.TapWhenShown("/RegisterBeginnerEnqueteScene/_enqueteList/itemContainerTable/RegisterBeginnerEnqueteItem00000000");
			_game.TapWhenShown("/TalkLargeScene/_button/button");
			_game.TapWhenShown("/RegisterFarmTeamRecommendScene/_teamListContent/itemContainerTable/TeamFarmListItem00000000");
			_game.TapWhenShown("/TalkLargeScene/_button/button");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/join_first_team_as_farm", 300));
			_game.TapWhenShown("/TalkLargeScene/_button/button");
			// The first tutorial's demo game plays its innings with no exception printed.
			Assert.False(GameSession.WaitFor(_game.Output, "Exception: ", 300), "the demo game printed an exception");

			// After the first tutorial's demo game the title sends the user to My Page, which shows the mypage reply.
			string team = GameSession.Data("mypage.json")["team"]["name"].ToString();
			Assert.True(_game.ScreenShows("label /MyPageMainScene/_teamName: " + team, 180));
			Assert.Contains("GET /api/mypage", _game.ServerLog.ToString());
		}

		[Fact]
		public void MemberLogsInAndReachesMyPage()
		{
			_game.Launch(member: true);
			_game.TapWhenShown("/TopScene/_tapToStart");
			string team = GameSession.Data("mypage.json")["team"]["name"].ToString();
			Assert.True(_game.ScreenShows("label /MyPageMainScene/_teamName: " + team, 120));
			Assert.Contains("POST /api/login", _game.ServerLog.ToString());
			Assert.DoesNotContain("pre_signup", _game.ServerLog.ToString());
		}
	}
}
