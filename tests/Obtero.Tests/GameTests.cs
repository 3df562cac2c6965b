using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>League games: a member opens the game top from Town, sees today's game and opens it, which fetches its teams, and cheers in its timeline.</summary>
	public sealed class GameTests : GameTest
	{
		/// <summary>The member logs in and taps the paths given from My Page on.</summary>
		void OpenFromMyPage(Action<string> edit, params string[] taps)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			foreach (string tap in taps) _game.TapWhenShown(tap);
		}

		/// <summary>The member logs in and goes from Town to the building given.</summary>
		void OpenFromTown(string building, Action<string> edit = null)
		{
			OpenFromMyPage(edit, "/CommonScene/_townTab", "/TownScene/" + building);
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
		public void AStaminaRecoveryWithNoSenderIsListedInTheTimeline()
		{
			OpenFromTown("_gameButton", Replace("member/game/timeline/submit.json", "\"weather_attribute\": 0 }\n", "\"weather_attribute\": 0 },\n\t\t{ \"id\": 2, \"game_phase\": 0, \"seq_number\": 2, \"action_type\": 10, \"action_id\": 0, \"sender_id\": null, \"target_id\": null, \"message\": \"青空的體力回復了\", \"team_id\": 1, \"face_type\": 0, \"created_at\": \"2017-01-08 19:01:00\", \"updated_at\": \"2017-01-08 19:01:00\", \"weather_attribute\": 0 }\n"));
			_game.TapWhenShown("/GameTopScene/_gameListItem/_showGameRoot");
			Assert.True(_game.ScreenShows("input /GameMainTimelineScene/_dtRoot/_dtFooter/_input"));
			_game.Send("frames 90");
			_game.Send("type /GameMainTimelineScene/_dtRoot/_dtFooter/_input 加油！青空！");
			Assert.True(_game.ScreenShows("青空的體力回復了"));
		}

		[Fact]
		public void TodaysKoshienTournamentGameOpensTheGameTop()
		{
			// The member's cutie has no line for the tournament round.
			OpenFromTown("_gameButton", Replace("member/game/list.json", "\"koshien_game\": null,", "\"koshien_game\": { \"id\": 1, \"season_id\": 1, \"round\": 2, \"section\": 1, \"tournament_index\": 0, \"game_id\": 1001, \"team_ids\": [1, 2] },"));
			_game.Send("frames 60");
			Assert.True(_game.ScreenShows("label /GameTopScene/_gameListItem/_koshienNumLabel: 2"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void BackFromTheGameTopLandsInTownAtOnce()
		{
			OpenFromTown("_gameButton");
			Assert.True(_game.ScreenShows("label /GameTopScene/_gameListItem/_teamNameLabel: "));
			// The transition's loading scene is no step of the history: one back is Town, and the shields' counts stay even.
			_game.TapWhenShown("/CommonScene/_backButton");
			Assert.True(_game.ScreenShows("tap /TownScene/_gameButton"));
			Assert.DoesNotContain("report_error", _game.ServerLog.ToString());
		}

		[Fact]
		public void TodaysGameThatEndedPlaysThroughItsSummaryToItsResult()
		{
			OpenFromTown("_gameButton", dir =>
			{
				// The game top saw today's game in its ninth inning (game/list); by the time it is opened it has ended (game/teams).
				foreach (var (file, status) in new[] { ("list.json", 3), ("teams.json", 5) })
				{
					string path = Path.Combine(dir, "member", "game", file);
					File.WriteAllText(path, File.ReadAllText(path).Replace("\"status\": 1,", "\"status\": " + status + ",").Replace("\"current_inning\": 0,", "\"current_inning\": 9,"));
				}
			});
			_game.TapWhenShown("/GameTopScene/_gameListItem/_showGameRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/teams game_id=1001", 300));
			// Its innings are fetched with it and play to the game set, whose first showing is sent; the end scene ends with the end button, which opens the result.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/innings game_id=1001&play_at_inning=9", 300));
			// Their score books bring the batters up: 青空4 bats in the second, after 青空3's single, and hits a two-run home run.
			Assert.True(_game.ScreenShows("label /GameMainScene/_gameSummaryUIController/_gameboard/GameboardCurrentPlayerItem(Clone)/_beforePlayer/_name: 青空4"));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/shown game_id=1001", 1200));
			_game.TapWhenShown("/GameMainSummaryScene/_summaryRoot/_animeController/_touchButton/_message", 120);
			// The innings (game/innings) gave the member's 青空 three runs to 若葉's one: the result's board totals the win, its headline names the home runs' batters.
			Assert.True(_game.ScreenShows("label /GameResultScene/_headlineDataView/_fieldFirstTeamName: 若葉"));
			Assert.True(_game.ScreenShows("label /GameResultScene/_resultScoreboard/UILabel: 3"));
			Assert.True(_game.ScreenShows("label /GameResultScene/_headlineDataView/_battingFirstHomerunBatter: 青空4、山田太郎"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TodaysGameBeforeItsStartShowsItsStartingMembers()
		{
			// The members are decided and the game starts later today: the row offers its members only.
			OpenFromTown("_gameButton", dir =>
			{
				foreach (string file in new[] { "list.json", "teams.json" })
				{
					string path = Path.Combine(dir, "member", "game", file);
					File.WriteAllText(path, File.ReadAllText(path).Replace("\"play_at\": \"2017-01-08 19:00:00\"", "\"play_at\": \"2037-01-08 19:00:00\""));
				}
			});
			_game.TapWhenShown("/GameTopScene/_gameListItem/_startingMemberRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/teams game_id=1001", 300));
			// The announcement brings on the member's team's starting players from game/teams, then goes back to the game top.
			int players = ((Newtonsoft.Json.Linq.JArray)GameSession.Data("member/game/teams.json")["game_teams"][0]["game_players"]).Count;
			Assert.True(_game.ScreenShows("label /GameDecideMemberScene/_orderLabel: " + players));
			_game.Send("frames 300");
			Assert.False(_game.ScreenShows("/GameDecideMemberScene/", 2));
			Assert.True(_game.ScreenShows("tap /GameTopScene/_gameListItem/_startingMemberRoot"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		const string Yell = "/GameMainTimelineScene/_dtRoot/_dtFooter/_yell/";

		/// <summary>The member opens today's game and its yell, which lists the tired teammate (青空1, 60/100), and picks him.</summary>
		void PickTheTiredTeammate(Action<string> edit = null)
		{
			OpenFromTown("_gameButton", edit);
			_game.TapWhenShown("/GameTopScene/_gameListItem/_showGameRoot");
			_game.TapWhenShown("/GameMainTimelineScene/_dtRoot/_dtFooter/_command/_yellButton");
			_game.TapWhenShown(Yell + "_gridPager/UIGrid/Item_0");
			Assert.True(_game.ScreenShows("label " + Yell + "_positionLabel: 2棒捕手出場中！"));
		}

		[Fact]
		public void AYellRecoversATiredTeammatesStamina()
		{
			PickTheTiredTeammate();
			_game.TapWhenShown(Yell + "_sendYellButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/game/yell  {\"player_id\":11,", 300));
			Assert.True(_game.ScreenShows("label " + Yell + "_gridPager/UIGrid/Item_0/_staminaSliderRoot/_staminaSliderPrefab(Clone)/_staminaLabel: 80/100"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void NoYellGoesOutWithNoYellsLeft()
		{
			PickTheTiredTeammate(dir =>
			{
				string teams = Path.Combine(dir, "member", "game", "teams.json");
				File.WriteAllText(teams, File.ReadAllText(teams).Replace("\"remain_yell_count\": 3", "\"remain_yell_count\": 0"));
			});
			// The send button stays off: its tap is refused and no yell goes out.
			_game.Send("tap " + Yell + "_sendYellButton");
			Assert.True(GameSession.WaitFor(_game.Output, "not tappable now: " + Yell + "_sendYellButton", 50));
			Assert.DoesNotContain("game/yell", _game.ServerLog.ToString());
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

		/// <summary>The member goes from the game top to yesterday's games and opens the first one's result.</summary>
		void OpenYesterdaysResult(Action<string> edit = null)
		{
			OpenFromTown("_gameButton", edit);
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			_game.TapWhenShown("/GameHistoryScene/_listContainer/itemContainerTable/GameListItem00000000/_showResultLargeButtonRoot");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/innings game_id=1000", 300));
		}

		[Fact]
		public void YesterdaysGameOpensItsResult()
		{
			OpenYesterdaysResult();
			Assert.True(_game.ScreenShows("label /GameResultScene/_headlineDataView/_fieldFirstTeamName: 若葉"));
			// Its yell history lists the game's yell.
			_game.TapWhenShown("/GameResultScene/OnCommandHistory");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/timeline/yell_history", 300));
			Assert.True(_game.ScreenShows("tap /GameYellBattleResultScene/_timelineListController/_timeline/itemContainerTable/TimelineListItem00000000"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AYellFromATeammateOutOfTheGameIsListedInItsYellHistory()
		{
			// The yell came from a teammate (player 30) who played no part in the game.
			OpenYesterdaysResult(Replace("member/game/timeline/yell_history.json", "\"sender_id\": 10,", "\"sender_id\": 30,"));
			_game.TapWhenShown("/GameResultScene/OnCommandHistory");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/game/timeline/yell_history", 300));
			Assert.True(_game.ScreenShows("tap /GameYellBattleResultScene/_timelineListController/_timeline/itemContainerTable/TimelineListItem00000000"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheReplayOfAGamesOnlyInningPlaysItFromTheBattingOrder()
		{
			// The game is in its first inning (game/teams): the result's replay of the first phase has that inning to play.
			OpenYesterdaysResult(dir =>
			{
				string path = Path.Combine(dir, "member", "game", "teams.json");
				File.WriteAllText(path, File.ReadAllText(path).Replace("\"status\": 1,", "\"status\": 3,").Replace("\"current_inning\": 0,", "\"current_inning\": 1,"));
			});
			_game.TapWhenShown("/GameResultScene/OnTapGameProgressButton");
			_game.TapWhenShown("/GameResultProgressScene/OnTapReplayButton");
			// The batting order's button starts the inning, which plays to its end instead of going back to the timeline.
			Assert.True(_game.ScreenShows("label /GameMainSummaryScene/_summaryRoot/_battingOrder/_gameNumber: "));
			_game.Send("frames 150");
			_game.TapWhenShown("/GameMainSummaryScene/_summaryRoot/_battingOrder/_battingOrderButtons/_message");
			Assert.True(_game.ScreenShows("label /GameMainSummaryScene/_summaryRoot/_animeController/_gameNext/GameNextAnimaton(Clone)/_inningName: 1下半場結束"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AnotherTeamsGameResultIsRefused()
		{
			OpenYesterdaysResult(dir =>
			{
				// Yesterday's game was an interleague game that 紅葉 (team 2001), not the member's 青空, played against 若葉.
				string history = Path.Combine(dir, "member", "game", "history.json"), teams = Path.Combine(dir, "member", "game", "teams.json");
				var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(history));
				data["game_histories"][0]["type"] = 4;
				File.WriteAllText(history, data.ToString());
				data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(teams));
				data["game"]["type"] = 4;
				data["game_teams"][0]["team"]["id"] = 2001;
				data["game_teams"][0]["team"]["name"] = data["game_teams"][0]["team"]["short_name"] = "紅葉";
				File.WriteAllText(teams, data.ToString());
			});
			// The result says it is not the member's game; its OK goes back to the list, and the result never shows.
			Assert.True(_game.ScreenShows("label /SystemMessageManager(Clone)/dialog/titleLabel: game_result_error_detail_not_my_game_title"));
			_game.TapWhenShown("/SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab00");
			Assert.True(_game.ScreenShows("tap /GameHistoryScene/_listContainer/itemContainerTable/GameListItem00000000/_showResultLargeButtonRoot"));
			Assert.DoesNotContain("label /GameResultScene/_headlineDataView", _game.Log.ToString());
		}

		[Fact]
		public void TheTournamentIsRefusedWhileTodaysGameIsUnseen()
		{
			OpenFromTown("_gameButton", dir =>
			{
				// Today's game has begun: its innings wait to be watched.
				string list = Path.Combine(dir, "member", "game", "list.json");
				var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(list));
				data["games"][0]["status"] = 2;
				File.WriteAllText(list, data.ToString());
			});
			_game.TapWhenShown("/GameTopScene/OnFinalTournamentButtonClick");
			Assert.True(_game.ScreenShows("tap /SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab00"));
			Assert.DoesNotContain("koshien/tournament", _game.ServerLog.ToString());
		}

		[Fact]
		public void ThePitchersScoreHistoryListsHisSeason()
		{
			OpenFromMyPage(null, "/MyPageMainScene/_profileButton", "/CharaListScene/_charaListPager/_grid/Item_0");
			Assert.True(_game.ScreenShows("label /ProfilePlayerScene/_personalProfile/_playerName: 山田太郎"));
			_game.Send("tap /ProfilePlayerScene/_tabController/_tabScore");
			_game.TapWhenShown("/ProfilePlayerScene/_personalScore/_scoreHistoryButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/score player_id=10", 300));
			Assert.True(_game.ScreenShows("label /PersonalScoreHistoryScene/_listContainer/itemContainerTable/PersonalScoreListItem00000000/_winAndLose: 3勝2敗"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AScoreHistoryWithNoSeasonScoresStillOpens()
		{
			OpenFromMyPage(dir => File.WriteAllText(Path.Combine(dir, "member", "profile", "score.json"), "{\"player_season_scores\": null}"),
				"/MyPageMainScene/_profileButton", "/CharaListScene/_charaListPager/_grid/Item_0");
			Assert.True(_game.ScreenShows("label /ProfilePlayerScene/_personalProfile/_playerName: 山田太郎"));
			_game.Send("tap /ProfilePlayerScene/_tabController/_tabScore");
			_game.TapWhenShown("/ProfilePlayerScene/_personalScore/_scoreHistoryButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/score player_id=10", 300));
			_game.TapWhenShown("/PersonalScoreHistoryScene/_tabContoroller/_tabBatter");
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

	/// <summary>The avatar a game list row shows, taken from the shared pool.</summary>
	[Collection("engine")]
	public sealed class GameListAvatarAnimationTests
	{
		public GameListAvatarAnimationTests()
		{
			TestEngine.Start();
		}

		[Fact]
		public void TheAvatarGoesBackToThePoolOnFormatAndIsTakenAgain()
		{
			var animation = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GameListAvatarAnimation")).GetComponent<GameListAvatarAnimation>();
			EngineHost.Step();
			animation.Init();
			var avatar = animation.playerAvatar;
			animation.Format();
			Assert.NotSame(animation.transform, avatar.transform.parent);
			animation.Init();
			Assert.Same(avatar, animation.playerAvatar);
		}
	}

	/// <summary>The live game's header, which slides between its positions and keeps its scoreboard's taps off while it moves.</summary>
	[Collection("engine")]
	public sealed class GameHeaderPositionTests
	{
		public GameHeaderPositionTests()
		{
			TestEngine.Start();
		}

		[Fact]
		public void TheScoreboardStaysClickableWhenTheHeaderIsSetWhereItIs()
		{
			// The summary leaves the header Full; the timeline it hands over to shows it Full again.
			var header = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GameHeader")).GetComponent<GameHeader>();
			EngineHost.Step();
			header.headerPosition = GameHeaderPosition.Full;
			Assert.True(TestEngine.StepUntil(() => !header.isTweening()));
			Assert.True(header.scoreboard.clickable);
			header.headerPosition = GameHeaderPosition.Full;
			EngineHost.Step();
			Assert.True(header.scoreboard.clickable);
		}
	}
}
