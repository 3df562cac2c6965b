using System;
using System.Linq;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The start: a new user registers, and a member logs in.</summary>
	public sealed class StartTests : GameTest
	{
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

			// After the first tutorial's demo game the title sends the user on to the day's login bonus and My Page, which shows the mypage reply.
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite", 180);
			string team = GameSession.Data("mypage.json")["team"]["name"].ToString();
			Assert.True(_game.ScreenShows("label /MyPageMainScene/_teamName: " + team, 180));
			Assert.Contains("GET /api/mypage", _game.ServerLog.ToString());
		}

		[Fact]
		public void MemberLogsInAndReachesMyPage()
		{
			_game.Launch(member: true);
			_game.TapWhenShown("/TopScene/_tapToStart");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/login", 300));
			Assert.DoesNotContain("pre_signup", _game.ServerLog.ToString());

			// The member's mypage reply carries day 2 of the login campaign, whose master row gives 200 coins.
			Assert.True(_game.ScreenShows("label /LoginBonusScene/_detail/bonusNameLabel: 200金幣獲得！", 120));
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite");
			string team = "label /MyPageMainScene/_teamName: " + GameSession.Data("mypage.json")["team"]["name"];
			Assert.True(_game.ScreenShows(team));

			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/CommonScene/_myPageTab");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/mypage os_type=2&is_today_news_pop_up=0", 300));
			// The stand-in's static mypage reply carries the bonus each time.
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite");
			Assert.True(_game.ScreenShows(team));

			// One back asks; No keeps the game going and closes the dialog; Quit quits.
			_game.Send("frames 60");
			_game.Send("back");
			_game.TapWhenShown("/SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab00");
			// Screens asked before the tap may still come in: look until one shows My Page without the dialog.
			Assert.Contains(Enumerable.Range(0, 10), i => _game.ScreenShows("tap /MyPageMainScene/_lockerButton") && !_game.Output.ToString().Contains("結束遊戲"));
			_game.Send("back");
			Assert.True(_game.ScreenShows("label /SystemMessageManager(Clone)/dialog/titleLabel: 結束遊戲"));
			_game.TapWhenShown("/SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.Output, "[Application.Quit]", 100));
		}

		/// <summary>The cumulative bonus (campaign type 1 with one) and the beginner's (type 2) each lead on to My Page.</summary>
		[Theory]
		[InlineData("cumulative_login_bonus", "{'next_cumulative_login_bonus_days_count':5,'cumulative_login_bonus':{'product_type':1,'product_number':500,'amount':500},'next_cumulative_login_bonus':{'product_type':1,'product_number':1000,'amount':1000}}",
			"label /CumulativeLoginBonusScene/_animation/_itemNameLabel: 獲得500金幣！", "/CumulativeLoginBonusScene/_animation/_nextButtonObject", "/BonusNotifyWindow/_nextButton", "/LoginBonusScene/_trailer/_startSprite")]
		[InlineData("bonuses", "[{'login_bonuses':[{'id':13}],'daily_bonuses':[],'user_login':{'login_days_count':3,'login_campaign_id':2},'is_beginner':1,'next_login_bonus_days':4,'next_login_campaign_id':2}]",
			"label /BeginnerLoginBonusScene/_nextButtonLabel: 還有4天", "/BeginnerLoginBonusScene/_tapButtonObj", "/BeginnerLoginBonusScene/_tapButtonObj", "/BeginnerLoginBonusScene/_nextButtonMessage")]
		public void OtherLoginBonusesLeadToMyPage(string key, string value, string shown, params string[] taps)
		{
			_game.Launch(member: true, edit: dir => EditJson(dir, "member/mypage.json", key, value));
			_game.TapWhenShown("/TopScene/_tapToStart");
			Assert.True(_game.ScreenShows(shown, 120));
			foreach (string tap in taps) _game.TapWhenShown(tap);
			Assert.True(_game.ScreenShows("label /MyPageMainScene/_teamName: " + GameSession.Data("mypage.json")["team"]["name"]));
		}

		/// <summary>A newer required version ends in the update dialog; a maintenance window in the startup reply, in the maintenance dialog with its times.</summary>
		[Theory]
		[InlineData("android/required_version.json", "required_version", "'9.000000'", "label /DialogWindow/_dialog/titleLabel: 通知", "有新版本可用。")]
		[InlineData("android/startup.json", "maintenance", "{'id':1,'explanation':'','start_at':'2020-01-01 10:00:00','end_at':'2037-12-31 18:30:00'}", "label /SystemMessageManager(Clone)/dialog/titleLabel: 維護中", "維護時間：1月1日10:00～12月31日18:30")]
		public void TheStartEndsInItsDialog(string file, string key, string value, string title, string body)
		{
			_game.Launch(member: true, edit: dir => EditJson(dir, file, key, value));
			_game.TapWhenShown("/TopScene/_tapToStart");
			Assert.True(_game.ScreenShows(title));
			Assert.Contains(body, _game.Output.ToString());
			Assert.Contains("GET /api/" + file.Replace(".json", ""), _game.ServerLog.ToString());
			Assert.DoesNotContain("POST /api/login", _game.ServerLog.ToString());
		}

		static void EditJson(string dir, string file, string key, string value)
		{
			string path = System.IO.Path.Combine(dir, file);
			Newtonsoft.Json.Linq.JObject data = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(path));
			data[key] = Newtonsoft.Json.Linq.JToken.Parse(value);
			System.IO.File.WriteAllText(path, data.ToString());
		}
	}
}
