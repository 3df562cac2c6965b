using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Koshien, interleague and league change (job 5).</summary>
	public sealed class KoshienTests : GameTest
	{
		/// <summary>The member reaches the league change from Town's school guide.</summary>
		void OpenLeagueChange()
		{
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_schoolGuideButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/SchoolGuideScene/OnTapLeagueChange");
		}

		/// <summary>The general league opened to rank 1, as the member's rank is.</summary>
		static void OpenTheGeneralLeague(string data)
		{
			string file = Path.Combine(data, "client_data.json");
			File.WriteAllText(file, File.ReadAllText(file).Replace("\"min_rank\": 5", "\"min_rank\": 1"));
		}

		[Fact]
		public void MemberMovesToTheSearchedTeamAndLandsOnItsBoard()
		{
			_game.Launch(member: true, edit: OpenTheGeneralLeague);
			OpenLeagueChange();
			_game.TapWhenShown("/LeagueChangeSelectLeagueScene/_selectItem0");
			_game.TapWhenShown("/LeagueChangeSelectTeamScene/OnTapSearchTeamButton");
			Assert.True(_game.ScreenShows("input /LeagueChangeSearchTeamScene/_schoolNameInput"));
			_game.Send("type /LeagueChangeSearchTeamScene/_schoolNameInput 白浪");
			_game.TapWhenShown("/LeagueChangeSearchTeamScene/OnSearchButtonClick");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "kana=%E7%99%BD%E6%B5%AA&league_id=2"));
			_game.TapWhenShown("/LeagueChangeSearchTeamResultScene/_teamList/itemContainerTable/SearchTeamResultListItem00000001");
			Assert.True(_game.ScreenShows("label /LeagueChangeConfirmScene/_teamName: 白浪"));
			_game.TapWhenShown("/LeagueChangeConfirmScene/OnExecute");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/transfer  {\"team_id\":2002,"));
			_game.TapWhenShown("/LeagueChangeCompleteScene/OnTapMyTeam");
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_team_board"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void LeagueAboveTheMembersRankIsRefused()
		{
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
				File.WriteAllText(Path.Combine(data, "team", "search_team.json"), "{\"teams\": []}");
			});
			OpenLeagueChange();
			_game.TapWhenShown("/LeagueChangeSelectLeagueScene/_selectItem0");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: league_change_select_team_error_title"));
			Assert.True(_game.ScreenShows("label /LeagueChangeSelectLeagueScene/_currentLeague"));
		}
	}
}
