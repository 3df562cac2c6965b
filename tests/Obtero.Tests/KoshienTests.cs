/*
 * Checks the Koshien bracket, history and result scenes, the interleague showcase, history and
 * rankings, and league change, by launching the game as a member against stub data and following
 * taps through the scenes. Most cases shape the data through Launch's edit callback: Season copies
 * a season's file tree over the data copy, OpenTheGeneralLeague lowers a rank bound, and inline
 * edits rewrite single JSON files. The shared openers log in, close today's news and walk to a
 * scene, so they must be called after Launch. InterleagueTeamStatusTests instead builds one cheer
 * gauge in-process and reads the numbers it draws.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Koshien, interleague and league change.</summary>
	public sealed class KoshienTests : GameTest
	{
		/// <summary>The member logs in and opens the game top in Town.</summary>
		void OpenGameTop()
		{
			// Needs Launch to have run already: login comes first, then the news window, then
			// Town's game button.
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_gameButton");
		}

		[Fact]
		public void OnKoshienDayMemberOpensTheBracketFromMyPageAndAnotherBlock()
		{
			// The season's Koshien opens today (its in-game start is five hours after koshien_started_at, in the game's UTC+8 time).
			string today = DateTime.UtcNow.AddHours(8).Date.AddHours(-5).ToString("yyyy-MM-dd HH:mm:ss");
			_game.Launch(member: true, edit: data => {
				string file = Path.Combine(data, "member", "mypage.json");
				var mypage = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
				// Only current_season.koshien_started_at is changed; the rest of mypage.json is
				// written back as parsed.
				mypage["current_season"]["koshien_started_at"] = today;
				File.WriteAllText(file, mypage.ToString());
			});
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/MyPageMainScene/_sweepingGirlButton");
			// The sweeping girl button leads to the bracket of season 1, league 1.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/koshien/tournament season_id=1&league_id=1&"));
			// The opening plays once, then waits for a tap on the screen.
			_game.Send("frames 150");
			_game.TapWhenShown("/KoshienBlockScene/_openingAnimation/KoshienOpeningAnimation(Clone)/_tapScreenCollider");
			// Each block's top team heads the final tournament.
			Assert.True(_game.ScreenShows("label /KoshienBlockScene/_tournamentController/_primaryTournamentView/UIGrid/L01_04/_teamName: 白"));
			// The footer's first button opens the block choice, and section 2 switches the view to
			// block B.
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			_game.TapWhenShown("/KoshienBlockDialogWindow/OnClickSection2");
			Assert.True(_game.ScreenShows("label /KoshienBlockScene/_nameView/_blockName: B"));
			Assert.True(_game.ScreenShows("_tournament64Prefab(Clone)/UIGrid/L01_00/_teamName: 若"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void MemberOpensTheKoshienHistoryItsPaperAndTheInterleagueChampions()
		{
			_game.Launch(member: true, edit: data => Season("koshien", data));
			OpenGameTop();
			// The footer's second button opens the weekly weather report; from there, the schedule
			// leads to the history.
			_game.TapWhenShown("/CommonScene/_footer/_table/1.Button");
			_game.TapWhenShown("/WeeklyWeatherReportScene/OnScheduleButtonClick");
			_game.TapWhenShown("/GameScheduleScene/OnTapHistory");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/koshien/list page=1&league_id=1"));
			string row = "/KoshienHistoryScene/_listContainer/itemContainerTable/KoshienHistoryListItem00000000";
			Assert.True(_game.ScreenShows("label " + row + "/_teamName: 青空"));
			// Tapping the row's page content fetches that season's paper image.
			_game.Send("tap " + row + "/_pageContent");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /static/unity/images/koshien_paper_1"));
			// The paper shows only its image: back once it has come in.
			_game.Send("frames 60");
			_game.Send("back");
			_game.TapWhenShown("/KoshienHistoryScene/OnTapChangeLeague");
			// Type 2 switches the history to the interleague champions, which reloads the same row
			// path with the champion list.
			_game.TapWhenShown("/HistoryLeagueSelectDialogWindow/OnClickType2");
			_game.TapWhenShown("/HistoryLeagueSelectDialogWindow/OnTapExecuteButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/interleague/champion_list page=1&league_id=1"));
			Assert.True(_game.ScreenShows("label " + row + "/_teamName: 新人A區"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>Copies a season's files (stubs/GameServer/seasons/name) over the server's data, as the README's run does.</summary>
		static void Season(string name, string data)
		{
			// Files come from the repository's stubs/GameServer/seasons/<name> tree and keep their
			// relative paths under data.
			string root = Path.Combine(TestEngine.RepoRoot, "stubs", "GameServer", "seasons", name);
			foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(data, Path.GetRelativePath(root, file));
				// Subfolders are created first, because File.Copy does not create missing
				// directories.
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				// Overwrite is on, so a season file replaces the default file at the same path.
				File.Copy(file, copy, true);
			}
		}

		/// <summary>In the Koshien season, after its final, the member opens the final's result from the game top.</summary>
		void OpenKoshienResult()
		{
			OpenGameTop();
			_game.TapWhenShown("/GameTopScene/_gameListItem/_showResultLargeButtonRoot");
			// The label text carries a space on each side of the team name, and the check depends
			// on it.
			Assert.True(_game.ScreenShows("label /KoshienResultScene/_victoryButton/_teamNameLabel:  青空 "));
		}

		[Fact]
		public void MemberOpensTheKoshienResultAndBrowsesItsBlocksAndLeagues()
		{
			_game.Launch(member: true, edit: data => Season("koshien", data));
			OpenKoshienResult();
			Assert.True(_game.ScreenShows("label /KoshienResultScene/_best8Button4/_teamNameLabel:  白浪 "));
			_game.TapWhenShown("/KoshienResultScene/OnTapBlockListButton");
			Assert.True(_game.ScreenShows("label /KoshienBlockListScene/_tournamentController/_primaryTournamentView/UIGrid/L01_04/_teamName: 白"));
			_game.TapWhenShown("/KoshienBlockListScene/OnClickSection2");
			Assert.True(_game.ScreenShows("_tournament64Prefab(Clone)/UIGrid/L01_00/_teamName: 若"));
			_game.TapWhenShown("/KoshienBlockListScene/OnTapChangeLeague");
			_game.TapWhenShown("/KoshienLeagueSelectDialogWindow/OnClickLeague2");
			// Choosing league 2 fetches that league's tournament for the same season.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/koshien/tournament season_id=1&league_id=2&"));
			_game.TapWhenShown("/KoshienBlockListScene/OnTapBack");
			Assert.True(_game.ScreenShows("label /KoshienResultScene/_victoryButton/_teamNameLabel:  青空 "));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void KoshienBlockListWithoutGamesIsRefused()
		{
			_game.Launch(member: true, edit: data => {
				Season("koshien", data);
				string file = Path.Combine(data, "koshien", "tournament.json");
				var tournament = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
				// Empties koshien_games and keeps the rest of the tournament file, so the block
				// list has no games to draw.
				tournament["koshien_games"] = new Newtonsoft.Json.Linq.JArray();
				File.WriteAllText(file, tournament.ToString());
			});
			OpenKoshienResult();
			_game.TapWhenShown("/KoshienResultScene/OnTapBlockListButton");
			Assert.True(_game.ScreenShows("label /SystemMessageManager(Clone)/dialog/titleLabel: koshien_block_no_data_title"));
			// With a short wait of 2, this shows the bracket is never drawn.
			Assert.False(_game.ScreenShows("/_primaryTournamentView/UIGrid/L01_04/_teamName", 2));
		}

		/// <summary>The member opens the interleague top from the game top in Town.</summary>
		void OpenInterleague()
		{
			OpenGameTop();
			_game.TapWhenShown("/GameTopScene/OnInterleagueButtonClick");
		}

		[Fact]
		public void MemberOpensTheShowcaseGamesAndAnotherDaysHistory()
		{
			_game.Launch(member: true, edit: data => Season("interleague", data));
			OpenInterleague();
			Assert.True(_game.ScreenShows("label /InterleagueGameTopScene/_gameListItem/_rightTeamName: 紅葉"));
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_interleague_game_list"));
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			Assert.True(_game.ScreenShows("label /InterleagueGameHistoryScene/_listContainer/itemContainerTable/ShowcaseGameListItem00000000/_rightTeamName: 紅葉"));
			_game.TapWhenShown("/InterleagueGameHistoryScene/_calendarContainr/itemContainerTable/GameCalenderItem00000002");
			// The day two before the first one shown.
			string first = Regex.Match(_game.ServerLog.ToString(), "showcase_history date=([0-9-]+)").Groups[1].Value;
			string chosen = DateTime.Parse(first).AddDays(-2).ToString("yyyy-MM-dd");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/interleague/showcase_history date=" + chosen));
			Assert.True(_game.ScreenShows("label /InterleagueGameHistoryScene/_headerDay: " + DateTime.Parse(chosen).ToString("MM月dd日")));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void MemberOpensTheInterleagueBlockAndTeamRankings()
		{
			_game.Launch(member: true, edit: data => Season("interleague", data));
			OpenInterleague();
			_game.TapWhenShown("/InterleagueGameTopScene/OnRankingButtonClick");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/interleague/block_ranking page=1&rows=30&block_id=1&league_id=1&"));
			string rows = "/TeamRankingScene/_listContainer/itemContainerTable/RankingListItem0000000";
			Assert.True(_game.ScreenShows("label " + rows + "1/_teamName: 一般A區"));
			_game.TapWhenShown("/CommonScene/_footer/_table/1.Button");
			_game.TapWhenShown("/InterleagueRankingFormDialogWindow/OnSelectRankingTypeInterleagueTeam");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/interleague/team_ranking page=1&rows=30&league_id=1&"));
			Assert.True(_game.ScreenShows("label " + rows + "1/_teamName: 紅葉"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void InterleagueWithoutAShowcaseGameIsRefusedBackToMyPage()
		{
			// Launched without a season copy, so the default data is served.
			_game.Launch(member: true);
			OpenInterleague();
			Assert.True(_game.ScreenShows("label /SystemMessageManager(Clone)/dialog/titleLabel: interleague_game_error_not_found_title"));
			// Clears the log under its lock, so the GET /api/mypage that follows must come from
			// the dialog's button and not from login.
			lock (_game.ServerLog) _game.ServerLog.Clear();
			_game.TapWhenShown("/SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab00");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/mypage"));
		}

		/// <summary>The member reaches the league change from Town's school guide.</summary>
		void OpenLeagueChange()
		{
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_schoolGuideButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapLeagueChange");
		}

		/// <summary>The general league opened to rank 1, as the member's rank is.</summary>
		static void OpenTheGeneralLeague(string data)
		{
			string file = Path.Combine(data, "client_data.json");
			// Replace changes every occurrence of that exact text in client_data.json.
			File.WriteAllText(file, File.ReadAllText(file).Replace("\"min_rank\": 5", "\"min_rank\": 1"));
		}

		[Fact]
		public void MemberMovesToTheSearchedTeamAndLandsOnItsBoard()
		{
			_game.Launch(member: true, edit: OpenTheGeneralLeague);
			OpenLeagueChange();
			// _selectItem0 is the first league in the list.
			_game.TapWhenShown("/LeagueChangeSelectLeagueScene/_selectItem0");
			_game.TapWhenShown("/LeagueChangeSelectTeamScene/OnTapSearchTeamButton");
			Assert.True(_game.ScreenShows("input /LeagueChangeSearchTeamScene/_schoolNameInput"));
			_game.Send("type /LeagueChangeSearchTeamScene/_schoolNameInput 白浪");
			_game.TapWhenShown("/LeagueChangeSearchTeamScene/OnSearchButtonClick");
			// The typed name is sent percent-encoded in kana, together with league_id=2.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "kana=%E7%99%BD%E6%B5%AA&league_id=2"));
			// The row that shows the searched team.
			Assert.True(_game.ScreenShows("/_teamNameLabel: 白浪"));
			string row;
			// Takes the row path from the output's label line under its lock; the regex captures
			// everything before /_teamNameLabel, so the tap hits whichever row holds the team.
			lock (_game.Output) row = Regex.Match(_game.Output.ToString(), "label (\\S+)/_teamNameLabel: 白浪").Groups[1].Value;
			_game.TapWhenShown(row);
			Assert.True(_game.ScreenShows("label /LeagueChangeConfirmScene/_teamName: 白浪"));
			_game.TapWhenShown("/LeagueChangeConfirmScene/OnExecute");
			// Confirming posts the transfer with the searched team's id.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/transfer  {\"team_id\":2002,"));
			_game.TapWhenShown("/LeagueChangeCompleteScene/OnTapMyTeam");
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_team_board"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void LeagueAboveTheMembersRankIsRefused()
		{
			// Without OpenTheGeneralLeague, the first league keeps its higher rank bound, so
			// choosing it is refused before any team search.
			_game.Launch(member: true);
			OpenLeagueChange();
			_game.TapWhenShown("/LeagueChangeSelectLeagueScene/_selectItem0");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/bodyLabel: [440000]league_change_rank_error_under[-]"));
			Assert.DoesNotContain("team/search_team", _game.ServerLog.ToString());
		}

		[Fact]
		public void LeagueWithNoTransferableTeamIsRefused()
		{
			_game.Launch(member: true, edit: data => {
				OpenTheGeneralLeague(data);
				// An empty teams array leaves the league with no team to transfer to.
				File.WriteAllText(Path.Combine(data, "team", "search_team.json"), "{\"teams\": []}");
			});
			OpenLeagueChange();
			_game.TapWhenShown("/LeagueChangeSelectLeagueScene/_selectItem0");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: league_change_select_team_error_title"));
			// The league selection scene stays in place behind the dialog.
			Assert.True(_game.ScreenShows("label /LeagueChangeSelectLeagueScene/_currentLeague"));
		}
	}

	/// <summary>An interleague game's cheer gauge for one team.</summary>
	[Collection("engine")]
	public sealed class InterleagueTeamStatusTests
	{
		public InterleagueTeamStatusTests()
		{
			TestEngine.Start();
		}

		[Fact]
		public void TheTeamsCheerCountAndItsUpperBoundAreDrawn()
		{
			var status = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("InterleagueTeamStatus")).GetComponent<InterleagueTeamStatus>();
			EngineHost.Step();
			// The detail is built from an empty GameData, so it has no teams.
			var detail = new GameState.GameDetailData(new GameData());
			// With no teams the side's team id is 0, as is the cheer info's.
			detail.cheerInfo = new System.Collections.Generic.List<GameCheerInfoData> { new GameCheerInfoData { currentCheerCount = 40, upperCheerCount = 100 } };
			// Setup gets the detail and its own inning type, and the single cheer entry is the one
			// drawn.
			status.Setup(detail, detail.identityGameInningType);
			Assert.Equal(40, status.transform.Find("_currentNumber").GetComponent<NumberImage>().number);
			// The gauge's upper number must show upperCheerCount, just as the current number shows
			// currentCheerCount.
			Assert.Equal(100, status.transform.Find("_upperNumber").GetComponent<NumberImage>().number);
		}
	}
}
