/*
 * Drives the launched game through taps and typed commands, then checks what the screen output,
 * the client log and the stub server's request log show for the gift box, news, mail, friends,
 * order wish, help, settings and review pop-up. Each GameTest case starts with ToMyPage, which
 * hands an optional edit callback to Launch, logs in as a member and closes today's news. Later
 * steps follow scene paths in order, and each TapWhenShown waits for its target to appear.
 * NewsRowTests instead runs the engine in-process against its own TestServer and sets up one news
 * row twice.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Gift box, news and mail from My Page; friends, the order wish and help from School; the menu from Town; the review pop-up's way to the opinion box.</summary>
	public sealed class GiftNewsMenuTests : GameTest
	{
		/// <summary>The member logs in and closes today's news on My Page; edit may change the copied data files.</summary>
		void ToMyPage(Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			// The news window only appears after login, so this tap is given an explicit wait of
			// 120.
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
		}

		/// <summary>A tap the screen refuses: the button is disabled.</summary>
		void AssertRefused(string path)
		{
			// Lets 60 frames pass so the button's disabled state is in place before the tap is
			// tried.
			_game.Send("frames 60");
			// A plain Send is used instead of TapWhenShown, because a refused tap is answered with
			// a "not tappable now" line on the output and the tap does nothing.
			_game.Send("tap " + path);
			// WaitFor scans the game's output for that line with a limit of 50, and the assert
			// fails if the line never appears.
			Assert.True(GameSession.WaitFor(_game.Output, "not tappable now: " + path, 50));
		}

		[Fact]
		public void MemberReceivesTheChosenGiftAndIsRefusedReceiveAllOnTheEmptiedBox()
		{
			// The edit callback fills this with the copied data directory, so the gift list file
			// can be rewritten later while the game runs.
			string data = null;
			ToMyPage(dir => data = dir);
			_game.TapWhenShown("/MyPageMainScene/_presentButton");
			// Taps the second gift row (index 1); the receive request below must carry that row's
			// id, 102.
			_game.TapWhenShown("/GiftBoxScene/_giftList/itemContainerTable/GiftListItem00000001");
			// The box is empty once the gift is taken (the list is fetched again while the result shows): closing the result shows so and leads back to My Page.
			File.WriteAllText(Path.Combine(data, "gift", "list.json"), "{\"user_gifts\":[],\"has_gift\":0}");
			// The list file is rewritten before this confirm, so the list fetched again after the
			// receive finds an empty box.
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/gift/receive  {\"user_gift_id\":102,", 100));
			_game.TapWhenShown("/GiftResultWindow/_closeButton");
			// Because the box is now empty, closing the result brings up the all-received message
			// instead of the list.
			Assert.True(_game.ScreenShows("gift_all_received_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// The way back to My Page plays the login bonus trailer, and its start sprite must be
			// tapped before My Page's buttons respond.
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite", 120);
			_game.TapWhenShown("/MyPageMainScene/_presentButton");
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_gift_box"));
			// On an empty box, receive all must be disabled, and no receive_multi request may
			// reach the server.
			AssertRefused("/GiftBoxScene/_receiveAllButton");
			Assert.DoesNotContain("receive_multi", _game.ServerLog.ToString());
			// Any exception written to the client log fails the case.
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void MemberOpensANewsItemAndAnswersAMailWithTheTypedText()
		{
			ToMyPage();
			_game.TapWhenShown("/MyPageMainScene/_newsButton");
			// Opens the first news row, whose detail is fetched with news_id 1.
			_game.TapWhenShown("/NewsScene/_listContainer/itemContainerTable/NewsSubjectListItem00000000");
			Assert.True(_game.ScreenShows("大家與隊友的回憶都收在這裡"));
			Assert.Contains("GET /api/news/detail news_id=1&", _game.ServerLog.ToString());
			// The article's link to the gift box runs.
			_game.TapWhenShown("/NewsScene/_secondaryDetail/_xmlTextPanel/body/XMLItem0003");
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_gift_box"));

			_game.TapWhenShown("/CommonScene/_myPageTab");
			// Returning to My Page passes through the login bonus trailer again.
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite", 120);
			_game.TapWhenShown("/MyPageMainScene/_mailButton");
			_game.TapWhenShown("/RecentMailScene/_listContainer/itemContainerTable/SubjectListItem00000000");
			Assert.True(_game.ScreenShows("明天放學後一起練習打擊吧！"));
			_game.TapWhenShown("/RecentMailScene/_sendMailButton");
			Assert.True(_game.ScreenShows("input /SendMailWindow/_input"));
			// "type" writes the text straight into the input field, and the send POST must carry
			// it unchanged for target user 2.
			_game.Send("type /SendMailWindow/_input 好啊，明天見！");
			_game.TapWhenShown("/SendMailWindow/_sendButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/mail/send  {\"target_user_id\":2,\"message\":\"好啊，明天見！\"", 100));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void ACancelledFriendSortIsNotSentOnTheNextSort()
		{
			ToMyPage();
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_friendButton");
			// The explanation board shows before the friend list and is tapped through.
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			// The school name is picked and the window closed without sorting; the next sort keeps the list's login order.
			_game.TapWhenShown("/FriendScene/_sortMenuButton");
			// Chooses the sort type in the first button slot, then closes the window without
			// sorting.
			_game.TapWhenShown("/SortSettingMenuWindow/_sortTypeButtonsRoot/SortSettingMenuButton001/_sortTypeButton/_button");
			_game.TapWhenShown("/SortSettingMenuWindow/_closeButton");
			_game.TapWhenShown("/FriendScene/_sortMenuButton");
			// Sorts with nothing newly chosen, which leads to a second friend list request.
			_game.TapWhenShown("/SortSettingMenuWindow/OnTapSortButton");
			string log = "";
			// Polls every 100 ms for up to 300 rounds (about 30 s) until two friend list requests
			// are logged. Splitting on the marker gives one more piece than there are matches, so
			// Length < 3 means fewer than two.
			for (int i = 0; i < 300 && log.Split("GET /api/friend/list ").Length < 3; i++)
			{
				System.Threading.Thread.Sleep(100);
				// ServerLog is read under its own lock, as the other tests do.
				lock (_game.ServerLog) log = _game.ServerLog.ToString();
			}
			// Three pieces means exactly two requests carry sort_order=2&sort_column=1, the first
			// list and the re-sort, so the cancelled pick was never sent.
			Assert.Equal(3, log.Split("sort_order=2&sort_column=1&").Length);
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void MemberAcceptsAFriendRequestSendsAnOrderWishAndReadsAHelpPage()
		{
			ToMyPage();
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_friendButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(_game.ScreenShows("_userNameLabel: 鈴木一郎"));
			// A plain Send taps the request tab without waiting for it to be shown.
			_game.Send("tap /FriendScene/_tabController/_tabOtherRequest");
			// Taps the accept button of the first incoming request; the "_recieveRequestButtons"
			// spelling is the scene's own.
			_game.TapWhenShown("/FriendScene/_friendList/itemContainerTable/FriendListItem00000000/_recieveRequestButtons/_acceptButton");
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(_game.ScreenShows("friend_accept_success_title"));
			Assert.Contains("POST /api/friend/accept  {\"target_id\":3,", _game.ServerLog.ToString());

			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// Lets 90 frames pass after the success dialog closes, then switches to the friend
			// tab, where the accepted member must head the list.
			_game.Send("frames 90");
			_game.Send("tap /FriendScene/_tabController/_tabFriend");
			Assert.True(_game.ScreenShows("FriendListItem00000000/_userNameLabel: 鈴木一郎"));
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			// The order wish: the fourth batter's row wants a fielder with power 50 and is refused; the first batter and relief are sent.
			_game.TapWhenShown("/SchoolScene/_positionButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/OrderWishScene/_summaryView/_wishChangeButton");
			// Batting number 4 is refused with an error dialog, which buttonPrefab00 dismisses.
			_game.TapWhenShown("/OrderWishScene/_battingNumberChoiceView/_listContainer/_battingNumber4");
			Assert.True(_game.ScreenShows("order_wish_batting_number_error_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			_game.TapWhenShown("/OrderWishScene/_battingNumberChoiceView/_listContainer/_battingNumber1");
			_game.TapWhenShown("/OrderWishScene/_pitcherChoiceView/_cellRelief");
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// Picking the first batter and relief posts position 12 with batting_number 1.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/order_wish/submit  {\"position\":12,\"batting_number\":1,", 100));
			Assert.True(_game.ScreenShows("label /OrderWishScene/_summaryView/_positionWishCell/_label: position_name_jpn_relief"));

			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_helpButton");
			_game.TapWhenShown("/LibraryScene/_button2");
			_game.TapWhenShown("/HelpTopScene/_helpList/itemContainerTable/TextListItem00000000");
			// The expected body is read from the stub's help/section_body.json through
			// GameSession.Data, so the check follows whatever that file holds.
			Assert.True(_game.ScreenShows("label /HelpDetailScene/_bodyLabel: " + GameSession.Data("help/section_body.json")["body"]));
			Assert.Contains("GET /api/help/section_body help_section_data_id=1", _game.ServerLog.ToString());
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void MemberSwitchesAPushSettingSeesTheTransferPasswordAndSendsASerialCode()
		{
			ToMyPage();
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_settingButton");
			_game.TapWhenShown("/MenuSubListScene/_pushSettingButton");
			Assert.True(_game.ScreenShows("header_menu_push_setting"));
			// Lets 60 frames pass, then taps the game category's off switch directly; the POST
			// must turn category 1 off.
			_game.Send("frames 60");
			_game.Send("tap /MenuPushSettingScene/_pushNotificationRoot/_pushGame/_off");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/push_notification/switch  {\"category\":1,\"is_enable\":0,", 100));

			// "back" leaves the push setting scene for the menu list.
			_game.Send("back");
			_game.TapWhenShown("/MenuSubListScene/_transferButton");
			// The shown transfer code must match the password in the stub's publish_password.json.
			Assert.True(_game.ScreenShows("label /MenuTransferScene/_code: " + GameSession.Data("publish_password.json")["password"]));
			_game.Send("back");
			_game.TapWhenShown("/MenuSubListScene/_serialCodeButton");
			_game.TapWhenShown("/CommonSerialCampaignScene/_inputButton");
			// An empty code is refused before anything is sent.
			_game.TapWhenShown("/CommonSerialCampaignCodeScene/_sendButton");
			Assert.True(_game.ScreenShows("common_serial_campaign_error_message"));
			// No use_serial request may have been made for the empty code.
			Assert.DoesNotContain("use_serial", _game.ServerLog.ToString());
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// The code is typed into the input before the second send.
			_game.Send("type /CommonSerialCampaignCodeScene/_serialCodeInput OBT2017SPRING");
			_game.TapWhenShown("/CommonSerialCampaignCodeScene/_sendButton");
			Assert.True(_game.ScreenShows("common_serial_campaign_code_input_success_title"));
			Assert.Contains("POST /api/common_serial_campaign/use_serial  {\"code\":\"OBT2017SPRING\"", _game.ServerLog.ToString());
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheReviewPopUpSendsTheStarsAndLeadsToTheOpinionBox()
		{
			// Rewrites member/mypage.json in the data copy so My Page asks for the review pop-up.
			// Replace needs the exact text with that spacing; otherwise the file stays unchanged
			// and the pop-up never shows.
			ToMyPage(dir => File.WriteAllText(Path.Combine(dir, "member", "mypage.json"), File.ReadAllText(Path.Combine(dir, "member", "mypage.json")).Replace("\"is_pop_up_review\": 0", "\"is_pop_up_review\": 1")));
			// Today's news came first; My Page shown again brings the review pop-up.
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/CommonScene/_myPageTab");
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite", 120);
			// Picks the third star; deciding then sends point=3 as a GET.
			_game.TapWhenShown("/AppReviewPopUpWindow/_beforeReviewRoot/_star3");
			_game.TapWhenShown("/AppReviewPopUpWindow/_decideButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/mypage/review point=3&", 100));
			Assert.True(_game.ScreenShows("app_review_pop_up_opinion_box"));
			// The same decide button then leads on to the opinion box.
			_game.TapWhenShown("/AppReviewPopUpWindow/_decideButton");
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: header_opinion_box"));
			// The demand button waits for the agreement's check.
			AssertRefused("/OpinionBoxScene/_demandButton");
			_game.Send("tap /OpinionBoxScene/_demandCheck");
			// Once the agreement is checked, the demand button accepts a tap, which the output
			// shows as a "tap" line.
			Assert.True(_game.ScreenShows("tap /OpinionBoxScene/_demandButton"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}
	}

	/// <summary>
	/// The shared "engine" collection makes xUnit run these tests one at a time rather than in
	/// parallel with the other tests in that collection.
	/// </summary>
	[Collection("engine")]
	public class NewsRowTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own stub server, which Dispose shuts down.
		/// </summary>
		readonly TestServer _server = new TestServer();

		public NewsRowTests()
		{
			TestEngine.Start();
			// Points the client at this server's URL so the banner downloads reach it and can be
			// seen in Requests.
			Config.SetHost(_server.Url);
		}

		public void Dispose()
		{
			_server.Dispose();
		}

		/// <summary>
		/// Builds a row parameter for one news item titled "news" plus its id, with the given image
		/// name; the second constructor argument is passed as null.
		/// </summary>
		static SubjectListItem.SubjectListItemParam News(int id, string imageName)
		{
			var news = new Obtero.Models.Data.NewsMinimumData { id = id, title = "news" + id, imageName = imageName };
			return new SubjectListItem.SubjectListItemParam(new Obtero.Models.Data.NewsItemData(news), null);
		}

		[Fact]
		public void ARowSetUpAgainForAnotherNewsLoadsItsBanner()
		{
			// The row prefab is loaded from Resources, and the engine is stepped once so its
			// components are ready before SetUp.
			var row = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("NewsSubjectListItem")).GetComponent<NewsSubjectListItem>();
			EngineHost.Step();
			row.SetUp(News(1, "banner1.png"));
			// StepUntil steps the engine until the server has logged a request whose path ends in
			// the first banner's name.
			Assert.True(TestEngine.StepUntil(() => _server.Requests.Exists(r => r.Path.EndsWith("/banner1.png"))));

			// Setting up the same row for a second news item must request the new banner as well.
			row.SetUp(News(2, "banner2.png"));
			Assert.True(TestEngine.StepUntil(() => _server.Requests.Exists(r => r.Path.EndsWith("/banner2.png"))));
		}
	}
}
