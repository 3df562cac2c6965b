using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The profile and the players: a member renames the user, opens a player's ranking and trophies, and adds a player.</summary>
	public sealed class ProfileTests : GameTest
	{
		/// <summary>The member logs in and opens the list of the user's players from My Page.</summary>
		void OpenCharaList()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_profileButton");
		}

		[Fact]
		public void MemberRenamesAndOpensAPlayersRankingAndTrophies()
		{
			OpenCharaList();
			_game.TapWhenShown("/CharaListScene/_profileButton");
			_game.TapWhenShown("/ProfileScene/_nameEditButton");
			Assert.True(_game.ScreenShows("input /UserInputLimitWindow/_input"));
			_game.Send("type /UserInputLimitWindow/_input 青空太郎");
			_game.TapWhenShown("/UserInputLimitWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/profile/user/change_name  {\"name\":\"青空太郎\"", 300));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			_game.TapWhenShown("/CommonScene/_backButton");
			_game.TapWhenShown("/CharaListScene/_charaListPager/_grid/Item_0");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/player/detail player_id=10", 300));
			Assert.True(_game.ScreenShows("label /ProfilePlayerScene/_personalProfile/_playerName: 山田太郎"));
			// The tabs carry no collider of their own; a tap still reaches them.
			_game.Send("tap /ProfilePlayerScene/_tabController/_tabScore");
			_game.TapWhenShown("/ProfilePlayerScene/_personalScore/_rankingItem0");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/ranking page=1&player_id=10&rows=30&type=1", 300));
			Assert.True(_game.ScreenShows("label /PlayerRankingScene/_rankList/itemContainerTable/PlayerRankingListItem00000001/_score: 3勝"));

			_game.TapWhenShown("/CommonScene/_backButton");
			_game.TapWhenShown("/ProfilePlayerScene/_personalScore/_totalScoreButton");
			Assert.True(_game.ScreenShows("label /PersonalTotalScoreScene/_trophy/_trophyName: 勝利王 第2名"));
			_game.TapWhenShown("/PersonalTotalScoreScene/_titleListButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/player_trophy/list page=1&player_id=10", 300));
			Assert.True(_game.ScreenShows("tap /PlayerTrophyScene/_trophyList/itemContainerTable/TrophyListItem00000000"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void ThePlayersEmptyMottoCannotBeSubmitted()
		{
			OpenCharaList();
			_game.TapWhenShown("/CharaListScene/_charaListPager/_grid/Item_0");
			// The member's player has no motto yet: the window opens with its change button off.
			_game.TapWhenShown("/ProfilePlayerScene/OnTapSyllableButton");
			Assert.True(_game.ScreenShows("input /UserInputLimitWindow/_input"));
			_game.Send("tap /UserInputLimitWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.Output, "not tappable now: /UserInputLimitWindow/_dialog/buttonContainerTable/buttonPrefab01", 100));
		}

		[Fact]
		public void MemberAddsAFielderWithATypedNameAndAnEmptyNameIsRefused()
		{
			OpenCharaList();
			_game.TapWhenShown("/CharaListScene/_charaListPager/_grid/Item_1");
			_game.TapWhenShown("/CharaListScene/_avatarProfileCard/_createButton");
			_game.TapWhenShown("/AddPlayerPositionScene/_fielderButton");
			_game.TapWhenShown("/AddPlayerScene/_okButton");
			Assert.True(_game.ScreenShows("input /AddPlayerAvatarNameScene/_nameInput"));
			// The page turns its OK button off for the empty name once it has started.
			_game.Send("frames 30");
			_game.Send("tap /AddPlayerScene/_okButton");
			Assert.True(GameSession.WaitFor(_game.Output, "not tappable now: /AddPlayerScene/_okButton", 100));

			_game.Send("type /AddPlayerAvatarNameScene/_nameInput 次郎");
			_game.TapWhenShown("/AddPlayerScene/_okButton");
			Assert.True(_game.ScreenShows("label /AddPlayerCheckScene/_playerName: 次郎"));
			_game.TapWhenShown("/AddPlayerScene/_okButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/avatar/receive  {\"user_unlocked_avatar_id\":2,\"player_name\":\"次郎\",\"position_type\":2", 300));
			_game.TapWhenShown("/SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab00");
			Assert.True(_game.ScreenShows("label /CharaListScene/_charaListPager/_grid/Item_1/_playerName: 次郎"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}
	}

	[Collection("engine")]
	public class PlayerRankupPopupWindowTests : IDisposable
	{
		readonly TestServer _server = new TestServer();

		public PlayerRankupPopupWindowTests()
		{
			TestEngine.Start();
			Config.SetHost(_server.Url);
			MyUserData.Instance.session = "S1";
			TestEngine.LoadServerMasterData();
		}

		public void Dispose()
		{
			_server.Dispose();
		}

		/// <summary>The member's player at the rank given.</summary>
		static PlayerLargeData Player(int rank)
		{
			var player = GameSession.Data("member/userinfo.json")["players"][0];
			player["rank"] = rank;
			return player.ToObject<PlayerLargeData>();
		}

		/// <summary>The popup closed once its animation is over, while the ad count it asked for is on its way: the count comes back to no error.</summary>
		[Fact]
		public void AdCountThatComesBackAfterThePopupClosedIsTakenQuietly()
		{
			_server.ReplyResult("{\"today_total_times\":3,\"today_remaining_times\":1}");
			var errors = new List<string>();
			Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception) errors.Add(text); };
			Application.logMessageReceived += onLog;
			PlayerRankupPopupWindow.Open(Player(4), Player(5), null);
			Assert.True(TestEngine.StepUntil(() => _server.Requests.Exists(r => r.Path == "/api/ad/info"), 600));

			// The close's pop-down over, the window goes.
			SceneManager.Instance.RemoveScene(typeof(PlayerRankupPopupWindow), false);
			TestEngine.StepUntil(() => errors.Count > 0);
			Application.logMessageReceived -= onLog;
			Assert.Empty(errors);
		}
	}
}
