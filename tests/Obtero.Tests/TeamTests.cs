/*
 * Drives the game's team features end to end as a logged-in member: each test taps scene objects
 * by path, then checks the requests in the server log, the text the screen shows and, in most
 * tests, that no "Exception" reached the game log. The navigation helpers build on one another.
 * Every test starts through OpenMyPage, and OpenSchoolGuide sits beneath the helpers for creating
 * teams, searching, appeals, scouting, transfers and kickouts, so the helper a test calls fixes
 * its starting screen. Optional edit actions are handed to Launch with the server data directory
 * and rewrite its JSON replies, which gives states the static replies lack: a farm-league member,
 * a full team, an empty search, an extra league's questionnaire or used-up notices. Request checks
 * match exact substrings of method, path and body prefix, so field order and spacing in a sent
 * body matter.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Team: a member opens the team board from My Page and posts a typed message to the timeline.</summary>
	public sealed class TeamTests : GameTest
	{
		/// <summary>The member logs in to My Page and closes today's news.</summary>
		void OpenMyPage(Action<string> edit = null)
		{
			// The edit goes to Launch unchanged and may be null, so each helper built on
			// OpenMyPage passes its story changes through this one call.
			_game.Launch(member: true, edit);
			_game.LogIn();
			// Today's news is closed here because the taps that follow in every helper assume My
			// Page itself is in front.
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
		}

		/// <summary>My Page's team door: the team board.</summary>
		void OpenTeamBoard(Action<string> edit = null)
		{
			OpenMyPage(edit);
			// The team door leads to the team board, whose footer buttons are the starting point
			// for the timeline, strategy board, team top and order wish tests.
			_game.TapWhenShown("/MyPageMainScene/_teamDoorSprite");
		}

		[Fact]
		public void MemberPostsATypedMessageToTheTeamBoard()
		{
			OpenTeamBoard();
			// The board's posts come from the update_info reply, so the test waits for that
			// request before looking for the first post on screen.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/timeline/update_info", 300));
			// The reply's first post shows on the board.
			Assert.True(_game.ScreenShows("今天也加油！"));

			// The static submit reply is the member's own post of the same words.
			string message = GameSession.Data("team/timeline/submit.json")["team_timelines"][0]["message"].ToString();
			// Waiting until the input is shown ensures the type command has a live target rather
			// than racing the board's loading.
			Assert.True(_game.ScreenShows("input /TeamBoardScene/_dtRoot/_dtFooter/_input"));
			// No send button is tapped: typing into the footer input is enough to produce the
			// submit request that the next line waits for.
			_game.Send("type /TeamBoardScene/_dtRoot/_dtFooter/_input " + message);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/timeline/submit", 300));
			// The logged body must contain the message as an unescaped JSON string, so this match
			// holds only while the message has no characters that serialization would escape.
			Assert.Contains("\"message\":\"" + message + "\"", _game.ServerLog.ToString());
			// Because the submit reply echoes the same words, seeing the message proves the reply
			// was drawn on the board, not just that the request went out.
			Assert.True(_game.ScreenShows(message));
		}

		[Fact]
		public void DraggingTheTimelineToItsTopShowsOlderPosts()
		{
			OpenTeamBoard();
			Assert.True(_game.ScreenShows("今天也加油！"));
			// Dragging the timeline list downward past its top must make the board ask the server
			// for older posts.
			_game.Send("drag /TeamBoardScene/_dtRoot/_dtFooter/_listController/_timeline 0 -300");
			// Older than the first post shown.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/timeline/history since_seq_number=1", 300));
			// The history reply's first message appearing proves the older posts were added to the
			// board, not only fetched.
			Assert.True(_game.ScreenShows(GameSession.Data("team/timeline/history.json")["team_timelines"][0]["message"].ToString()));
			// Exceptions are looked for in the game log here, not in the output that the screen
			// checks read.
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>Town, School, the school guide: the member opens the guide past its board.</summary>
		void OpenSchoolGuide(Action<string> edit = null)
		{
			OpenMyPage(edit);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_schoolGuideButton");
			// The explanation board can run to more than one page: its button is tapped for as
			// long as it keeps showing, and the short wait of 5 ends the loop soon after the last
			// page has closed.
			while (_game.ScreenShows("tap /ExplanationBoardScene/_buttonRoot", 5))
			{
				_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			}
		}

		/// <summary>From the school guide the member creates the second candidate school's team and goes on to the leader's top.</summary>
		void CreateTeam()
		{
			OpenSchoolGuide();
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapTeamCreate");
			// The candidate rows exist only once the candidate list reply has arrived, so the row
			// tap waits on that request.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/list_candidate_info", 300));
			// Row index 00000001 is the second candidate, and the next line checks that it is the
			// school named 白鷺.
			_game.TapWhenShown("/TeamCreateSelectScene/_teamList/itemContainerTable/TeamCandidateListItem00000001");
			Assert.True(_game.ScreenShows("/TeamCreateConfirmScene/_listItem/_teamNameLabel: 白鷺"));
			_game.TapWhenShown("/TeamCreateConfirmScene/OnTapCreate");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/create", 300));
			_game.TapWhenShown("/TeamCreateCompleteScene/OnTapNext");
			// The leader's top shows its default line as the bare text key, which is what this
			// check matches.
			Assert.True(_game.ScreenShows("leader_top_serif_default"));
		}

		[Fact]
		public void MemberCreatesTheChosenSchoolsTeamAndLeadsIt()
		{
			CreateTeam();
			// Contains matches this exact substring, so the create body must carry these three ids
			// in this order and without spaces.
			Assert.Contains("\"team_name_id\":12,\"team_name_num\":1,\"block_id\":1", _game.ServerLog.ToString());
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheNewTeamsLeaderAcceptsAJoinRequest()
		{
			CreateTeam();
			// The created team is private and the member its admin: the leader's top offers the request list.
			_game.TapWhenShown("/LeaderTopScene/_transferWishListButtonObj");
			// The request list is fetched when the leader's top button is tapped; its first row is
			// then the applicant checked below.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/member/list_request", 300));
			string row = "/TeamMemberRequestListScene/_requestListContainer/itemContainerTable/TeamMemberRequestListItem00000000";
			Assert.True(_game.ScreenShows(row + "/_playerNameLabel: 佐藤健太"));
			// Accepting goes through a confirmation dialog first, whose Yes is buttonPrefab01, as
			// with every confirmation in this file.
			_game.TapWhenShown(row + "/OnAcceptClicked");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_member_request_accept_confirm_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// request_id 7 is the id of the first request row; the body prefix match ignores any
			// fields after it.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/member/accept_request  {\"request_id\":7,", 300));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_member_request_accept_complete_title"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheLeadersTopOpensTheScoutListAndTheKickout()
		{
			OpenSchoolGuide();
			_game.TapWhenShown("/SchoolGuideScene/_leaderTopButtonObj");
			Assert.True(_game.ScreenShows("leader_top_serif_default"));
			_game.TapWhenShown("/LeaderTopScene/OnTapScoutList");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/scout/scouted_list_info", 300));
			// The scout counter shows the scouts used against the cap as the scouted list reply
			// gives them, 3 of 10 here.
			Assert.True(_game.ScreenShows("/ScoutListScene/_scoutNumLabel: 3/10"));
			// The common back button returns to the leader's top so that the kickout button can be
			// tapped next in the same run.
			_game.TapWhenShown("/CommonScene/_backButton");
			_game.TapWhenShown("/LeaderTopScene/_expelPlayerButtonObj");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/kickout/nominee_list", 300));
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_team_kickout"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheLeaderOpensAScoutedPlayersProfileAndWithdrawsTheScout()
		{
			OpenSchoolGuide();
			_game.TapWhenShown("/SchoolGuideScene/_leaderTopButtonObj");
			_game.TapWhenShown("/LeaderTopScene/OnTapScoutList");
			string row = "/ScoutListScene/_listContainer/itemContainerTable/ScoutAppealListItem00000000";
			Assert.True(_game.ScreenShows(row + "/_playerNameLabel: 佐藤健太"));
			_game.TapWhenShown(row + "/OnTapDetail");
			// The trailing ampersand keeps the match to player 3 exactly, so a request for player
			// 31 or 30 would not satisfy it.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/simple player_id=3&", 300));
			Assert.True(_game.ScreenShows("label /ProfileDialogWindow/_charaName"));
			// The profile opens as a dialog, and the back command closes it so that the row's
			// withdraw button is reachable again.
			_game.Send("back");
			_game.TapWhenShown(row + "/_executeButtonLabelSprite");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: scout_list_cancel_confirm_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// team_scout_id 42 is the scout of the first row; the withdrawal only goes out after
			// the confirmation's Yes.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/scout/cancel  {\"team_scout_id\":42,", 300));
			// The scout given back counts again.
			Assert.True(_game.ScreenShows("/ScoutListScene/_scoutNumLabel: 4/10"));
			// The result dialog opens over the list whose counter rose from 3 to 4 after the scout
			// was given back.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: scout_list_cancel_result_title"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>The team the search answers, as profile/team shows it to a member of another team: the static reply is the member's own team,
		/// so the run shows the found team's profile with the status given (2: may transfer, 5: refused when full).</summary>
		static Action<string> FoundTeamProfile(int status, int userNum)
		{
			// The returned action runs with the server data directory, so one helper can build
			// each team-profile story a test needs.
			return server => {
				// Both replies are read as GameSession.Data holds them, and only the rewritten
				// profile file is written back.
				JObject profile = GameSession.Data("profile/team.json");
				// The search reply's first team becomes the profile's team, so opening the found
				// team shows 海風 rather than the member's own team.
				JObject team = (JObject)GameSession.Data("team/search_team.json")["teams"][0];
				// user_num sets the found team's head count: 12 leaves room in a team of 20, while
				// 20 fills it for the full-team test.
				team["user_num"] = userNum;
				profile["team"] = team;
				// The status decides what the footer's third button does: 2 transfers, 3 asks to
				// join, 5 refuses because the team is full.
				profile["team_member_request_status"] = status;
				// The write replaces profile/team.json, which the found team's top fetches as GET
				// profile/team team_id=2.
				File.WriteAllText(Path.Combine(server, "profile", "team.json"), profile.ToString());
			};
		}

		/// <summary>From the school guide to the team search, with a prefecture chosen (大阪府, the pull-down's fourth row) and a school name typed.</summary>
		void SearchTeam(Action<string> edit)
		{
			OpenSchoolGuide(edit);
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapTeamTransfer");
			_game.TapWhenShown("/TeamTransferTopScene/OnTapTeamSearch");
			// Waiting for the search button makes sure the scene is ready before the pull-down,
			// which is tapped with a raw Send below.
			Assert.True(_game.ScreenShows("tap /TeamSearchScene/OnSearchButtonClick"));
			_game.Send("tap /TeamSearchScene/_prefecturesPullDownList");
			// Row indexes start at zero, so 0003 is the fourth row; the check confirms it reads
			// 大阪府 before it is tapped.
			Assert.True(_game.ScreenShows("label /PullDownListWindow/itemContainerTable/PullDownListItem(Clone)0003/label: 大阪府"));
			_game.Send("tap /PullDownListWindow/itemContainerTable/PullDownListItem(Clone)0003");
			// The pull-down's own label showing 大阪府 proves the choice was taken before the school
			// name is typed.
			Assert.True(_game.ScreenShows("/TeamSearchScene/_prefecturesPullDownList/label: 大阪府"));
			_game.Send("type /TeamSearchScene/_schoolNameInput 海風");
			_game.TapWhenShown("/TeamSearchScene/OnSearchButtonClick");
			// kana carries the typed 海風 percent-encoded in UTF-8, and prefecture=27 is what the
			// chosen 大阪府 row sends; page starts at 1.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/search_team page=1&kana=%E6%B5%B7%E9%A2%A8&prefecture=27&league_id=1", 300));
		}

		/// <summary>The search's 海風 row opens its top, answered as the edit makes profile/team; then the footer's third button.</summary>
		void TapFoundTeamsThirdButton(Action<string> edit)
		{
			SearchTeam(edit);
			// The first result row is 海風, whose top is fetched for team 2 and so answered by the
			// profile that the edit wrote.
			_game.TapWhenShown("/TeamSearchResultScene/_teamList/itemContainerTable/TeamSearchResultTeamItem00000000");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/team team_id=2", 300));
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: 海風"));
			// Footer buttons are numbered from zero, so 2.Button is the third; what it does
			// follows from the status the edit gave.
			_game.TapWhenShown("/CommonScene/_footer/_table/2.Button");
		}

		[Fact]
		public void MemberSearchesATeamAndTransfersToIt()
		{
			// The footer's third button: transfer.
			TapFoundTeamsThirdButton(FoundTeamProfile(2, 12));
			// The transfer first asks the server for the member's request status; the
			// confirmation's Yes then sends the transfer.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/member/status_for_request", 300));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/transfer  {\"team_id\":2,", 300));
			Assert.True(_game.ScreenShows("team_transfer_title_complete"));
			// Closing the completion opens the new team's top, whose count is the 12 members from
			// FoundTeamProfile plus the member, 13 of 20.
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// The member is now one of the team's thirteen.
			Assert.True(_game.ScreenShows("/TeamTopScene/_noFarmNumTeamMebers: 13/20"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void MemberAsksToJoinAFoundTeamAndWithdrawsTheRequest()
		{
			// 海風 takes join requests: the third button asks to join.
			TapFoundTeamsThirdButton(FoundTeamProfile(3, 12));
			// With status 3 the third button asks to join instead of transferring, so a join
			// confirmation opens and no status query is awaited.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_member_request_confirm_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/member/request  {\"team_id\":2,", 300));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_member_request_complete_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// The third button now withdraws the request.
			_game.TapWhenShown("/CommonScene/_footer/_table/2.Button");
			// After the request, the same third button offers to withdraw it, so its confirmation
			// title changes to the cancel one.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_member_request_cancel_confirm_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// Only the path is checked for the withdrawal; its body is not matched.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/member/cancel_request", 300));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_member_request_cancel_complete_title"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void MemberTransfersToARecommendedTeam()
		{
			OpenSchoolGuide();
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapTeamTransfer");
			_game.TapWhenShown("/TeamTransferTopScene/OnTapRecommendList");
			string row = "/TeamPickupBoardListScene/_listContainer/itemContainerTable/TeamPickupBoardListItem00000000";
			// The recommend list's first row is 海風's pickup, identified by its appeal text before
			// its transfer button is used.
			Assert.True(_game.ScreenShows(row + "/_appealLabel: 和海風一起去甲子園！"));
			// TransferFromRow does the rest: the status query, Yes, the transfer for team 2 and
			// the fetch of 海風's top.
			TransferFromRow(row, "team/transfer", "team_transfer_title_complete");
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>A row's transfer button and Yes send the transfer request for 海風 (team 2); the completion's close opens 海風's top.</summary>
		void TransferFromRow(string row, string request, string completeTitle)
		{
			// Each row's transfer button is its _executeButtonLabelSprite; the status query it
			// triggers comes before any confirmation.
			_game.TapWhenShown(row + "/_executeButtonLabelSprite");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/member/status_for_request", 300));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// The request path is passed in so that the ordinary team/transfer and farm/transfer
			// share these steps; both bodies start with team_id 2.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/" + request + "  {\"team_id\":2,", 300));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: " + completeTitle));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// Closing the completion fetches team 2's profile, which is how the flow reaches 海風's
			// top.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/team team_id=2", 300));
		}

		/// <summary>
		/// The prefix ends seven digits in, so appending a one-digit row index gives the
		/// eight-digit item names, such as 00000001 for row 1.
		/// </summary>
		const string AppealRow = "/TeamAppealBoardListScene/_listContainer/itemContainerTable/TeamAppealBoardListItem0000000";

		/// <summary>From the school guide to the teams' appeal board.</summary>
		void OpenTeamAppealBoard()
		{
			OpenSchoolGuide();
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapTeamTransfer");
			_game.TapWhenShown("/TeamTransferTopScene/OnTapSearchTeamAppeal");
			// Row 1 being 紅葉's appeal marks the board as loaded and fixes the row that the league
			// test taps.
			Assert.True(_game.ScreenShows(AppealRow + "1/_appealLabel: 紅葉歡迎投手！"));
		}

		[Fact]
		public void TheTeamsAppealBoardIsSearchedByTheChosenPlayStyle()
		{
			OpenTeamAppealBoard();
			// The footer's condition button: the third play style (大吵大鬧般地開心！).
			_game.TapWhenShown("/CommonScene/_footer/_table/1.Button");
			Assert.True(_game.ScreenShows("tap /ScoutSearchConditionWindow/OnTapSubmit"));
			_game.Send("tap /ScoutSearchConditionWindow/_pullDowns/_playStylePullDown");
			Assert.True(_game.ScreenShows("label /PullDownListWindow/itemContainerTable/PullDownListItem(Clone)0002/label: 大吵大鬧般地開心！"));
			// Row 0002 is the third play style, so the list request that follows sends
			// play_style=2.
			_game.Send("tap /PullDownListWindow/itemContainerTable/PullDownListItem(Clone)0002");
			Assert.True(_game.ScreenShows("/ScoutSearchConditionWindow/_pullDowns/_playStylePullDown/label: 大吵大鬧般地開心！"));
			_game.TapWhenShown("/ScoutSearchConditionWindow/OnTapSubmit");
			// Only the play style was chosen: talk_type stays at 0, meaning no condition was set
			// for it.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/appeal_board/list_info play_style=2&talk_type=0", 300));
			// The filtered reply puts 海風高校 in row 0, which proves the list was redrawn from the
			// new request.
			Assert.True(_game.ScreenShows(AppealRow + "0/_teamNameLabel: 海風高校"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AHigherLeaguesTeamOnTheAppealBoardRefusesTheTransfer()
		{
			OpenTeamAppealBoard();
			// 紅葉 plays in league 2, which the member's rank does not reach.
			_game.TapWhenShown(AppealRow + "1/_executeButtonLabelSprite");
			// The refusal comes from the client: the league check happens before any request.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_transfer_prohibit_title"));
			// The missing status query shows that the transfer stopped before it reached the
			// server.
			Assert.DoesNotContain("status_for_request", _game.ServerLog.ToString());
		}

		/// <summary>
		/// The row number is appended after three zeros, so Answer handles rows 0 to 9 only.
		/// </summary>
		const string PullDownItem = "/PullDownListWindow/itemContainerTable/PullDownListItem(Clone)000";

		/// <summary>Picks the row'th answer of a questionnaire's question in its pull-down.</summary>
		void Answer(string question, int row, string answer)
		{
			// Waiting for the question's label keeps the first tap from landing before the form is
			// drawn.
			Assert.True(_game.ScreenShows("label " + question + "/_questionLabel"));
			// A tap while the screen still loads opens no pull-down: tapped again then.
			bool opened = false;
			// At most three taps are tried, each followed by a wait of 20 for the expected row,
			// and the loop stops at the first one that opens.
			for (int i = 0; i < 3 && !opened; i++)
			{
				_game.Send("tap " + question);
				opened = _game.ScreenShows("label " + PullDownItem + row + "/label: " + answer, 20);
			}
			// If none of the three taps opened the list with the expected answer, the test fails
			// here rather than on a later tap.
			Assert.True(opened);
			_game.Send("tap " + PullDownItem + row);
			// The question's own label changing to the answer confirms that the pull-down choice
			// was taken.
			Assert.True(_game.ScreenShows(question + "/label: " + answer));
		}

		/// <summary>The member's story with the member in the farm league.</summary>
		static void InTheFarmLeague(string server)
		{
			string path = Path.Combine(server, "member", "userinfo.json");
			// Every "farm_league_id" entry, whatever its spacing and whatever word-like value it
			// has, such as 0 or null, becomes 1 in the member's userinfo.
			File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(path), "\"farm_league_id\": *\\w+", "\"farm_league_id\": 1"));
		}

		[Fact]
		public void AFarmMemberAnswersTheQuestionnaireAndTransfersToAFoundTeam()
		{
			// The farm-league edit makes the transfer menu offer the farm transfer, which starts
			// with fetching the member's saved answers.
			OpenSchoolGuide(InTheFarmLeague);
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapTeamTransfer");
			_game.TapWhenShown("/TeamTransferSelectScene/OnTapFarmTransfer");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/farm/user_answer_info", 300));
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_team_farm_transfer"));
			// The second question's second answer; the first keeps its first.
			Answer("/TeamFarmBeginnerEnqueteScene/_enquete/_question1", 1, "一小時以上");
			// Confirming sends the search by questionnaire with the answers in question order.
			_game.TapWhenShown("/TeamFarmBeginnerEnqueteScene/OnTapConfirm");
			// answer_ids [0,1]: the first question keeps answer 0, and the second has answer 1 as
			// chosen above.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/farm/search_by_questionnaire  {\"league_id\":1,\"answer_ids\":[0,1],", 300));
			string row = "/TeamFarmAppealBoardListScene/_listContainer/itemContainerTable/TeamFarmAppealBoardListItem00000001";
			// Row 00000001 is the second result, whose appeal text identifies it before the
			// transfer.
			Assert.True(_game.ScreenShows(row + "/_appealLabel: 一起拚全國大賽！"));
			// The member's team is now 海風: its top opens.
			TransferFromRow(row, "farm/transfer", "team_farm_transfer_title_complete");
			// The farm transfer ends on 海風's top through the same completion and profile fetch as
			// the ordinary one.
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AFarmMemberIsPromotedToTheTeamsNormalSide()
		{
			OpenSchoolGuide(InTheFarmLeague);
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapTeamTransfer");
			_game.TapWhenShown("/TeamTransferSelectScene/OnTapNormalTransfer");
			// In the farm league the transfer top has a button to move to the normal side, which
			// asks for its own confirmation first.
			_game.TapWhenShown("/TeamTransferTopScene/_promoteToNormalButton");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_farm_promotion_transfer_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// The promotion's Yes leads into the ordinary transfer flow, starting with the status
			// query.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/member/status_for_request", 300));
			// The transfer's own confirmation follows the promotion's.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_transfer_title_confirm"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// team_id 1 is the member's own team, the same id that the ranking request names: the
			// promotion moves the member within that team.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/transfer  {\"team_id\":1,", 300));
			// The completion title is the promotion's, not the ordinary transfer's, although the
			// request was team/transfer.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_farm_promotion_transfer_complete_title"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		const string FarmAppealForm = "/TeamFarmAppealRegisterScene/_enqueteWithAppeal";

		/// <summary>The general league asks three questions: the form gets a third row, which the member's league leaves hidden.</summary>
		static void TheGeneralLeagueAsksThreeQuestions(string server)
		{
			string path = Path.Combine(server, "client_data.json");
			JObject data = JObject.Parse(File.ReadAllText(path));
			// Adds three league-2 questions with ids 11 to 13, names Q1 to Q3 and sort orders 1 to
			// 3; the cast fails if questionnaires is not an array.
			for (int i = 1; i <= 3; i++) ((JArray)data["questionnaires"]).Add(new JObject { ["id"] = 10 + i, ["league_id"] = 2, ["name"] = "Q" + i, ["sort_order"] = i });
			// The whole file is written back, so the added questions sit beside the existing ones.
			File.WriteAllText(path, data.ToString());
		}

		[Fact]
		public void TheLeaderPostsTheFarmsAppealWithTheChosenAnswersAndTypedText()
		{
			OpenSchoolGuide(TheGeneralLeagueAsksThreeQuestions);
			_game.TapWhenShown("/SchoolGuideScene/_leaderTopButtonObj");
			_game.TapWhenShown("/LeaderTopScene/OnTapFarmInvitationButton");
			// The appeal form is filled from the appeal_info reply before the questions can be
			// answered.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/farm/appeal_board/appeal_info", 300));
			// An unanswered question shows the required-selection text key as its label.
			Assert.True(_game.ScreenShows("label " + FarmAppealForm + "/_question0/label: team_farm_selection_required"));
			// Unanswered questions keep the form from being sent.
			_game.Send("tap " + FarmAppealForm + "/_confirmButton");
			// The confirm button refuses the tap while questions are unanswered, which the test
			// sees as the "not tappable now" line in the output.
			Assert.True(GameSession.WaitFor(_game.Output, "not tappable now: " + FarmAppealForm + "/_confirmButton", 50));
			// Question 0 takes row 1 and question 1 takes row 0, which the register body sends as
			// answer_ids [1,0].
			Answer(FarmAppealForm + "/_question0", 1, "認真拚勝");
			Answer(FarmAppealForm + "/_question1", 0, "一小時以內");
			// The typed appeal is read from the register reply's own data, so the reply's echo and
			// the typed text match.
			string appeal = GameSession.Data("member/farm/appeal_board/register.json")["team_appeal_info"]["appeal"].ToString();
			// Tapping the appeal label opens the multiline input window; its Yes, buttonPrefab01,
			// writes the text back to the form.
			_game.TapWhenShown(FarmAppealForm + "/_appealLabel");
			Assert.True(_game.ScreenShows("input /UserInputLimitMultilineWindow/_input"));
			_game.Send("type /UserInputLimitMultilineWindow/_input " + appeal);
			_game.TapWhenShown("/UserInputLimitMultilineWindow/_dialog/buttonContainerTable/buttonPrefab01");
			_game.TapWhenShown(FarmAppealForm + "/_confirmButton");
			// The body order is league, answers, then appeal, and only this prefix is matched.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/farm/appeal_board/register  {\"league_id\":1,\"answer_ids\":[1,0],\"appeal\":\"" + appeal + "\",", 300));
			// After registering, the info view shows the appeal from the reply.
			Assert.True(_game.ScreenShows("label /TeamFarmAppealRegisterScene/_enqueteInfoView/_appealLabel: " + appeal));
			// The _new title shows that the board treated this as a first registration, not a
			// change.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_farm_appeal_board_dialog_title_new"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AHigherLeaguesLeaderIsRefusedTheFarmInvitation()
		{
			OpenSchoolGuide(server => {
				// The member's team plays in the general league's block.
				foreach (string file in new[] { "userinfo.json", "mypage.json" })
				{
					// Both userinfo and mypage get the same block so that every reply that carries
					// the member's team agrees on it.
					string path = Path.Combine(server, "member", file);
					JObject info = JObject.Parse(File.ReadAllText(path));
					// Setting block_id 2 puts the team in the general league's block; this throws
					// if the file has no "team" object.
					info["team"]["block_id"] = 2;
					File.WriteAllText(path, info.ToString());
				}
			});
			_game.TapWhenShown("/SchoolGuideScene/_leaderTopButtonObj");
			_game.TapWhenShown("/LeaderTopScene/OnTapFarmInvitationButton");
			// The farm invitation is refused with the disabled-function dialog before any request
			// is made.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: disable_function_access_title"));
			// No appeal_info fetch in the log shows that the refusal stopped before the server.
			Assert.DoesNotContain("farm/appeal_board/appeal_info", _game.ServerLog.ToString());
		}

		[Fact]
		public void AnEmptySearchIsRefusedOnTheSearch()
		{
			// An empty teams array makes every search come back with no results.
			SearchTeam(server => File.WriteAllText(Path.Combine(server, "team", "search_team.json"), "{\"teams\": []}"));
			// No result opens the not-found dialog instead of the result scene.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_search_not_found_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// Closing the dialog leaves the search scene in front with its search button ready
			// again.
			Assert.True(_game.ScreenShows("tap /TeamSearchScene/OnSearchButtonClick"));
			// The result scene's name never appearing in the output shows it was not opened even
			// briefly.
			Assert.DoesNotContain("TeamSearchResultScene", _game.Output.ToString());
		}

		[Fact]
		public void AFullTeamRefusesTheTransfer()
		{
			// Status 5 with 20 members makes the found team full.
			TapFoundTeamsThirdButton(FoundTeamProfile(5, 20));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_transfer_prohibit_title"));
			// As with the league refusal, the full team is refused before the status query is
			// sent.
			Assert.DoesNotContain("status_for_request", _game.ServerLog.ToString());
		}

		[Fact]
		public void MemberChangesTheTeamsMottoOnTheTeamTop()
		{
			OpenTeamBoard();
			// The team board's first footer button opens the team top, where the motto can be
			// edited.
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			_game.TapWhenShown("/TeamTopScene/OnTapTeamSyllable");
			Assert.True(_game.ScreenShows("input /UserInputLimitMultilineWindow/_input"));
			// The window is typed into and then confirmed with buttonPrefab01; the change_syllable
			// request follows only that Yes.
			_game.Send("type /UserInputLimitMultilineWindow/_input 全力以赴");
			_game.TapWhenShown("/UserInputLimitMultilineWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/change_syllable  {\"syllable\":\"全力以赴\",", 300));
			// The team top's animated text shows the new motto once the change reply has arrived.
			Assert.True(_game.ScreenShows("label /TeamTopScene/_animatingText/_textBody: 全力以赴"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheMemberRankingListsTheTeamsPitchers()
		{
			OpenMyPage();
			// The ranking button on My Page opens the member ranking, whose first request is
			// checked below.
			_game.TapWhenShown("/MyPageMainScene/_teamRankingButton");
			// The member is a pitcher: the ranking opens on that position.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/member_ranking/list team_id=1&position_type=1", 300));
			// The first row shows the member's own name among the pitchers.
			Assert.True(_game.ScreenShows("TeamMemberRankingListItem00000000/_playerDetail/playerNameLabel: 山田太郎"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>The team board's second footer button opens the strategy board, whose first board the member (its facilitator in the data) opens and edits.</summary>
		void OpenStrategyBoardMenu(Action<string> edit = null)
		{
			OpenTeamBoard(edit);
			_game.TapWhenShown("/CommonScene/_footer/_table/1.Button");
			// The strategy board's detail reply fills the list whose first board is tapped next.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/strategy_board/detail", 300));
			_game.TapWhenShown("/TeamStrategyBoardScene/_listContainer/itemContainerTable/TeamStrategyListItem00000000");
			// The first board's body is shown in the temporary detail before editing.
			Assert.True(_game.ScreenShows("label /TeamStrategyBoardScene/_tempDetail/_body: 外野手前进守备。"));
			// The edit button opens the board's menu window, which offers both editing and sending
			// a notice.
			_game.TapWhenShown("/TeamStrategyBoardScene/_tempDetail/_editButton");
		}

		[Fact]
		public void TheFacilitatorRewritesAStrategyBoard()
		{
			OpenStrategyBoardMenu();
			// Choosing the content edit makes the detail's input editable.
			_game.TapWhenShown("/TeamStrategyBoradMenuWindow/OnTapEditContent");
			// Typing into the detail input sends the update directly: no further tap precedes the
			// update request.
			_game.Send("type /TeamStrategyBoardScene/_tempDetail/_input 内野手后退守备。");
			// team_strategy_board_id 1 is the first board, and the body is the typed text
			// unchanged.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/strategy_board/update  {\"team_strategy_board_id\":1,\"body\":\"内野手后退守备。\",", 300));
			// The update time shown comes from the update reply, so a change in how the reply's
			// time is formatted breaks this check.
			Assert.True(_game.ScreenShows("label /TeamStrategyBoardScene/_tempDetail/_updateTime: 2017/1/3 09:00"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void NoNoticeIsSentOnceTheTeamsNoticesAreUsedUp()
		{
			OpenStrategyBoardMenu(server => {
				string detail = Path.Combine(server, "team", "strategy_board", "detail.json");
				JObject board = JObject.Parse(File.ReadAllText(detail));
				// Setting the current count equal to the maximum leaves 0 notices, which the
				// remaining label shows as 0.
				board["current_notification_count"] = board["max_notification_count"];
				File.WriteAllText(detail, board.ToString());
			});
			Assert.True(_game.ScreenShows("label /TeamStrategyBoradMenuWindow/_remainCountLabel: 0"));
			// A raw Send tap is used because TapWhenShown would wait for a tappable button that
			// never appears.
			_game.Send("tap /TeamStrategyBoradMenuWindow/_pushButton");
			// The refused tap leaves its "not tappable now" line in the output within the wait of
			// 100.
			Assert.True(GameSession.WaitFor(_game.Output, "not tappable now: /TeamStrategyBoradMenuWindow/_pushButton", 100));
			// No notify request in the log proves that nothing went to the server.
			Assert.DoesNotContain("strategy_board/notify", _game.ServerLog.ToString());
		}

		[Fact]
		public void TheTeamRankingOpensAChosenTeamsTop()
		{
			OpenTeamBoard();
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			_game.TapWhenShown("/TeamTopScene/OnTapTeamRanking");
			// The ranking asks for page 1 of 30 rows for team 1 in block 1, with the parameters in
			// exactly this order.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/team/ranking page=1&rows=30&team_id=1&block_id=1", 300));
			// The member's team is second in its block, whose first four reach the tournament.
			Assert.True(_game.ScreenShows("label /TeamRankingScene/_headerLeft/_value: 2位"));
			// The right-hand header shows the last place that reaches the tournament, 4th.
			Assert.True(_game.ScreenShows("label /TeamRankingScene/_headerRight/_value: 4位"));
			string row = "/TeamRankingScene/_listContainer/itemContainerTable/RankingListItem00000000";
			// Row 0 is the block's first team, 海風, whose tap fetches team 2's profile.
			Assert.True(_game.ScreenShows(row + "/_teamName: 海風"));
			_game.TapWhenShown(row);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/team team_id=2", 300));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheTeamScoreListsTheTeamsTrophies()
		{
			OpenTeamBoard();
			// The first 0.Button opens the team top from the board; the second, tapped from the
			// team top, opens the score.
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			// The team top's first footer button: the score, with its one trophy counted.
			_game.TapWhenShown("/CommonScene/_footer/_table/0.Button");
			// The title count label reads 1 for the team's single trophy.
			Assert.True(_game.ScreenShows("label /TeamScoreScene/_titles/_titleCounts: 1"));
			// The score keeps the team top's footer: its members button lists the team's pitchers; back returns to the score.
			_game.TapWhenShown("/CommonScene/_footer/_table/1.Button");
			// The members list opens on the pitchers, and its first row is the member.
			Assert.True(_game.ScreenShows("/TeamMemberListScene/_teamMemberListContainer/itemContainerTable/TeamMemberListItem00000000/_listPlayerColumn/playerNameLabel: 山田太郎"));
			// Back returns to the score, whose trophy list button is tapped next.
			_game.TapWhenShown("/CommonScene/_backButton");
			_game.TapWhenShown("/TeamScoreScene/OnTapTeamTrophyListButton");
			// The trophy list asks for page 1 of team 1's trophies.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team_trophy/list page=1&team_id=1", 300));
			_game.TapWhenShown("/TeamTrophyScene/_trophyList/itemContainerTable/TrophyListItem00000000");
			// The first trophy's detail dialog shows its name, 區聯賽 第2名.
			Assert.True(_game.ScreenShows("label /TrophyDetailDialogWindow/_trophyName: 區聯賽 第2名"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheOrderWishListShowsTheChosenPositionsMembers()
		{
			OpenTeamBoard();
			// The team board's third footer button; the member is a pitcher, so the list opens on the pitchers.
			_game.TapWhenShown("/CommonScene/_footer/_table/2.Button");
			// The order wish list is fetched when the third footer button is tapped.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/order_wish/team_member_list", 300));
			// Rows are matched by their clone name without an index.
			string row = "/TeamMemberOrderWishListScene/_listContainer/TeamMemberOrderWishListItem(Clone)";
			Assert.True(_game.ScreenShows(row + "/_playerName: 山田太郎"));
			// A raw tap switches to the fielders tab.
			_game.Send("tap /TeamMemberOrderWishListScene/_tabController/_fielderTab");
			// The fielders tab's row shows the shortstop, 遊.
			Assert.True(_game.ScreenShows(row + "/_position: 遊"));
			// Once the fielders tab is in front, the member's name is no longer in the output.
			Assert.DoesNotContain("山田太郎", _game.Output.ToString());
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheLeaderHandsTheTeamToAnotherMember()
		{
			// The member leads the team in this story: the school guide offers the admin change.
			OpenSchoolGuide(server => {
				// userinfo, mypage and the team profile all get the same admin so that every
				// screen treats the member as the admin.
				foreach (string file in new[] { "member/userinfo.json", "member/mypage.json", "profile/team.json" })
				{
					string path = Path.Combine(server, file);
					// The pattern accepts any spacing after the colon, but only the value 101 is
					// replaced, and every occurrence of it.
					File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(path), "\"admin_user_id\": *101", "\"admin_user_id\": 1"));
				}
			});
			// The admin change button is offered on the school guide because the member is now the
			// admin.
			_game.TapWhenShown("/SchoolGuideScene/_changeTeamAdminButtonObj");
			string row = "/TeamAdminChangeMemberListScene/_teamMemberListContainer/itemContainerTable/TeamAdminChangeMemberListItem00000000";
			Assert.True(_game.ScreenShows(row + "/playerNameLabel: 佐藤一郎"));
			_game.TapWhenShown(row);
			// Tapping the row fetches the chosen player's short profile, player 11, which holds
			// the admin change button.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/profile/simple player_id=11", 300));
			_game.TapWhenShown("/ProfileDialogWindow/_adminChangeButtonSetObj/OnTapAdminChange");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_admin_change_title_confirm"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// target_user_id 101 is the user id the chosen row's data gives, which differs from
			// its player id 11.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/member/change_admin_user  {\"target_user_id\":101,", 300));
			// The completion dialog closes the flow.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_admin_change_title_complete"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		const string ScoutRow = "/ScoutAppealListScene/_listContainer/itemContainerTable/ScoutAppealListItem0000000";

		/// <summary>The leader's top's scout search, searched with no condition: the board of players' appeals.</summary>
		void SearchScoutAppeals()
		{
			// The scout search starts from the leader's top on the school guide.
			OpenSchoolGuide();
			_game.TapWhenShown("/SchoolGuideScene/_leaderTopButtonObj");
			_game.TapWhenShown("/LeaderTopScene/OnTapScout");
			_game.TapWhenShown("/ScoutAppealSearchScene/OnTapSearch");
			// A search with no condition sends zeros for position, play style and talk type.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/scout/search_appeal_info position=0&play_style=0&talk_type=0&", 300));
			// Row 1 is 佐藤次郎, whose appeal the scout test acts on.
			Assert.True(_game.ScreenShows(ScoutRow + "1/_playerNameLabel: 佐藤次郎"));
		}

		[Fact]
		public void TheLeaderScoutsTheChosenPlayerWithATypedMessage()
		{
			SearchScoutAppeals();
			// Each row's execute button opens the message input for the scout.
			_game.TapWhenShown(ScoutRow + "1/_executeButtonLabelSprite");
			Assert.True(_game.ScreenShows("input /UserInputLimitMultilineWindow/_input"));
			_game.Send("type /UserInputLimitMultilineWindow/_input 歡迎加入青空！");
			_game.TapWhenShown("/UserInputLimitMultilineWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// user_appeal_board_id 32 is row 1's appeal, followed by the typed message.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/scout  {\"user_appeal_board_id\":32,\"message\":\"歡迎加入青空！\"", 300));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: scout_appeal_list_scout_result_title"));
			// The reply's remaining count shows once the result is closed.
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// The count falls from 3 to 2 once the scout is made, as the reply gives it.
			Assert.True(_game.ScreenShows("/ScoutAppealListScene/_scoutNumLabel: 2/10"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AScoutWithAnEmptyMessageIsNotSent()
		{
			SearchScoutAppeals();
			_game.TapWhenShown(ScoutRow + "0/_executeButtonLabelSprite");
			Assert.True(_game.ScreenShows("input /UserInputLimitMultilineWindow/_input"));
			// The type command without text leaves the input empty.
			_game.Send("type /UserInputLimitMultilineWindow/_input");
			// 30 frames give the window time to hide its Yes button for the empty message.
			_game.Send("frames 30");
			// The window offers no Yes for an empty message; No closes it and nothing is sent.
			Assert.False(_game.ScreenShows("tap /UserInputLimitMultilineWindow/_dialog/buttonContainerTable/buttonPrefab01", 3));
			// No, buttonPrefab00, closes the window without sending.
			_game.TapWhenShown("/UserInputLimitMultilineWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// The count stays at 3/10, as no scout was used.
			Assert.True(_game.ScreenShows("/ScoutAppealListScene/_scoutNumLabel: 3/10"));
			// The trailing space limits the match to the bare scout request, so scout/cancel and
			// other scout paths do not count.
			Assert.DoesNotContain("POST /api/scout ", _game.ServerLog.ToString());
		}

		[Fact]
		public void AMemberAgreesToExpelTheNominee()
		{
			OpenSchoolGuide();
			_game.TapWhenShown("/SchoolGuideScene/_leaderTopButtonObj");
			_game.TapWhenShown("/LeaderTopScene/_expelPlayerButtonObj");
			// The ordinary kickout list names its rows TeamKickoutListItemNormal.
			string row = "/TeamKickoutScene/_listContainer/itemContainerTable/TeamKickoutListItemNormal00000000";
			Assert.True(_game.ScreenShows(row + "/_playerName: 青空3"));
			// The expel button on the nominee's row opens a confirmation; only its Yes sends the
			// agreement.
			_game.TapWhenShown(row + "/OnExpelButtonClick");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_kickout_normal_confirm_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// team_kickout_nomination_id 5 is the first nominee's nomination.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/kickout/accept  {\"team_kickout_nomination_id\":5,", 300));
			// Two more agreements are still needed: the nominee stays listed.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_kickout_normal_result_success_title"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>My Page's third banner links to the invitation campaign.</summary>
		void OpenInvitation()
		{
			OpenMyPage();
			// BannerPageContent_002 is the third banner, counting from zero.
			_game.TapWhenShown("/MyPageMainScene/_pageManager/BannerPageContent_002");
			// The invitation scene fetches who invited the member before its code input appears.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/invitation/invited_info", 300));
			Assert.True(_game.ScreenShows("input /InvitationScene/_codeInput"));
		}

		[Fact]
		public void AMemberSendsAFriendsInvitationCode()
		{
			OpenInvitation();
			// The typed code goes into the by_user_code request as target_user_code.
			_game.Send("type /InvitationScene/_codeInput A0000003");
			_game.TapWhenShown("/InvitationScene/OnTapSubmitUserCode");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/invitation/by_user_code  {\"target_user_code\":\"A0000003\",", 300));
			// A result dialog confirms the code was accepted.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: invitation_input_result_title"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AnEmptyInvitationCodeIsRefused()
		{
			OpenInvitation();
			// Submitting with no code typed opens an error dialog.
			_game.TapWhenShown("/InvitationScene/OnTapSubmitUserCode");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: invitation_error_title"));
			// No by_user_code request is sent for an empty code.
			Assert.DoesNotContain("/api/invitation/by_user_code", _game.ServerLog.ToString());
		}

		/// <summary>The school guide's transfer top: the member's own appeal and the invitations the member received.</summary>
		void OpenTeamTransferTop()
		{
			OpenSchoolGuide();
			// The transfer top is where both the member's appeal and the invitations received are
			// reached.
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapTeamTransfer");
		}

		[Fact]
		public void MemberRewritesTheirScoutAppeal()
		{
			OpenTeamTransferTop();
			_game.TapWhenShown("/TeamTransferTopScene/OnTapScoutProfile");
			// The member's own appeal is fetched with a POST before the scout profile scene is
			// shown.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/scout/appeal_board/appeal_info", 300));
			// The current appeal text fills the input label.
			Assert.True(_game.ScreenShows("label /ScoutProfileScene/_appealInput/label: 我是投手，請多指教！"));
			// The play style's third row; the static register reply is the appeal as chosen and typed.
			_game.Send("tap /ScoutProfileScene/_pullDowns/_playStylePullDown");
			Assert.True(_game.ScreenShows("label /PullDownListWindow/itemContainerTable/PullDownListItem(Clone)0002/label: 大吵大鬧般地開心！"));
			// Row 0002 is the third play style, sent as play_style 2.
			_game.Send("tap /PullDownListWindow/itemContainerTable/PullDownListItem(Clone)0002");
			_game.Send("type /ScoutProfileScene/_appealInput 每天都來練習！");
			_game.TapWhenShown("/ScoutProfileScene/OnTapRegister");
			// Besides the chosen play style and the typed appeal, the body carries talk_type 2 and
			// block_id 1, which the test did not set.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/scout/appeal_board/register  {\"play_style\":2,\"talk_type\":2,\"block_id\":1,\"appeal\":\"每天都來練習！\"", 300));
			// The body label wraps the changed-appeal text key in the markup the label shows.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/bodyLabel: [440000]team_appeal_board_dialog_message_change[-]"));
			// After registering, the pull-down still shows the chosen style.
			Assert.True(_game.ScreenShows("label /ScoutProfileScene/_pullDowns/_playStylePullDown/label: 大吵大鬧般地開心！"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		const string InviteRow = "/ScoutInviteListScene/_listContainer/itemContainerTable/ScoutInviteListItem0000000";

		/// <summary>The invitations the member received: 海風's with a message, then 紅葉's.</summary>
		void OpenScoutInvites()
		{
			OpenTeamTransferTop();
			_game.TapWhenShown("/TeamTransferTopScene/OnTapScoutInviteList");
			// The invitations are fetched from page 1.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/scout/appeal_board/scout_list_info page=1", 300));
			// Row 1 being 紅葉高校 marks the list as loaded.
			Assert.True(_game.ScreenShows(InviteRow + "1/_teamNameLabel: 紅葉高校"));
		}

		[Fact]
		public void MemberAcceptsAnInvitationFromItsMessage()
		{
			OpenScoutInvites();
			// Row 0's message button opens 海風's message scene.
			_game.TapWhenShown(InviteRow + "0/OnTapMessage");
			Assert.True(_game.ScreenShows("label /ScoutInviteMessageScene/_textLabel: 來海風一起打球吧！"));
			// The transfer button in the message scene opens the accept confirmation.
			_game.TapWhenShown("/ScoutInviteMessageScene/OnTapTransfer");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: scout_invite_accept_confirm_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// team_scout_id 51 is 海風's invitation.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/scout/accept  {\"team_scout_id\":51,", 300));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: scout_invite_accept_result_title"));
			// Closing the result goes back to the list, fetched again.
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// Closing the result fetches the list again, and row 0 is still 海風高校.
			Assert.True(_game.ScreenShows(InviteRow + "0/_teamNameLabel: 海風高校"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AnInvitationIsDeclinedOnlyOnYes()
		{
			OpenScoutInvites();
			// Row 1's reject button opens the reject confirmation for 紅葉.
			_game.TapWhenShown(InviteRow + "1/OnTapReject");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: scout_invite_reject_confirm_title"));
			// Cancel closes the confirmation; the second time Yes declines.
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// 30 frames let the dialog close before the check for its absence.
			_game.Send("frames 30");
			// No dialog title within a wait of 2 shows Cancel closed the confirmation.
			Assert.False(_game.ScreenShows("/DialogWindow/_dialog/titleLabel", 2));
			_game.TapWhenShown(InviteRow + "1/OnTapReject");
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// team_scout_id 52 is 紅葉's invitation, sent only after the Yes.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/scout/reject  {\"team_scout_id\":52,", 300));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: scout_invite_reject_result_title"));
			// Exactly one reject request in the log shows that Cancel sent none.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(_game.ServerLog.ToString(), "/api/scout/reject"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		const string VotingRow = "/TeamKickoutScene/_listContainer/itemContainerTable/TeamVotingKickoutListItemNormal0000000";

		/// <summary>With early kickout switched on, the leader's top's kickout lists the nominees to vote on: 青空3, and 青空4 whom the member voted against already.</summary>
		void OpenVotingKickout()
		{
			OpenSchoolGuide(server => {
				string startup = Path.Combine(server, "android", "startup.json");
				JObject data = JObject.Parse(File.ReadAllText(startup));
				// The early kickout switch makes the leader's kickout button open the voting list;
				// this throws if feature_switches is missing.
				data["feature_switches"]["Enable_Early_Kickout"] = 1;
				File.WriteAllText(startup, data.ToString());
			});
			_game.TapWhenShown("/SchoolGuideScene/_leaderTopButtonObj");
			_game.TapWhenShown("/LeaderTopScene/_expelPlayerButtonObj");
			// With the switch on, the voting nominee list is fetched instead of the ordinary one.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/team/voting_kickout/nominee_list", 300));
			// Row 1 is 青空4, whom the member has already voted against.
			Assert.True(_game.ScreenShows(VotingRow + "1/_playerName: 青空4"));
		}

		[Fact]
		public void AMemberVotesToExpelTheChosenNominee()
		{
			OpenVotingKickout();
			// Row 0, 青空3, has no vote from the member yet, so the button opens the expel
			// confirmation.
			_game.TapWhenShown(VotingRow + "0/OnExpelButtonClick");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_kickout_remain_expel_confirm_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// user_id 4 is 青空3's user id.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/voting_kickout/accept  {\"user_id\":4,", 300));
			// Two more members' votes are needed.
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/bodyLabel: [440000]team_kickout_reamin_expel_result_success_need_member[-]"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AVoteGivenIsWithdrawnWithoutConfirmation()
		{
			OpenVotingKickout();
			// Row 1 already has the member's vote, so the button withdraws it directly.
			_game.TapWhenShown(VotingRow + "1/OnExpelButtonClick");
			// user_id 5 is 青空4's id, sent with the cancel request.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/team/voting_kickout/cancel  {\"user_id\":5,", 300));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: team_kickout_normal_cancel_success_title"));
			// The expel confirmation never opened, so the withdrawal asked for nothing.
			Assert.DoesNotContain("team_kickout_remain_expel_confirm_title", _game.Log.ToString());
			// No accept request shows that the tap only withdrew the vote.
			Assert.DoesNotContain("/api/team/voting_kickout/accept", _game.ServerLog.ToString());
		}
	}
}
