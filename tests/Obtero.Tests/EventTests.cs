/*
 * UI tests for the running event, number 27 in the stubbed data, driven by tapping scene paths and
 * checking labels and the server log. LogIn launches a member session and can rewrite server data
 * first. EnterCorps continues from login through the practice tab into the event's corps stage,
 * closes its help and picks an ability. The tests cover the banner's story and gift, the ranking
 * reached from the news article and an event missing from master data. They also cover the corps
 * batting game from prepare to complete and the stamina and cheer-card refusals.
 */
using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Events: the member opens the running event's page from My Page's banner and its ranking from today's news.</summary>
	public sealed class EventTests : GameTest
	{
		void LogIn(Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
		}

		[Fact]
		public void MemberOpensTheEventPageFromTheBannerWithItsStoryAndGift()
		{
			LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/MyPageMainScene/_pageManager/BannerPageContent_001");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/event/detail event_id=27", 300));
			// The expected line is read from the same detail.json the server replies with, so the
			// test follows any edit to that data.
			string serif = GameSession.Data("member/event/detail.json")["opening_story"]["story_serifs"][0]["serif"].ToString();
			Assert.True(_game.ScreenShows("label /TalkScene/_talk/left/_fukidashi/serifText/label: " + serif));
			_game.TapWhenShown("/TalkScene/_talk");
			Assert.True(_game.ScreenShows("label /EventGiftItemWindow/_titleLabel: 活動開幕禮物"));
			_game.TapWhenShown("/EventGiftItemWindow/OnTapClose");
			Assert.True(_game.ScreenShows("label /CommonScene/_titleLabel: 邪球團來襲"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void EventRankingListsTheRowsOfTheReply()
		{
			LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_listContainer/itemContainerTable/SubjectListItem00000000");
			_game.TapWhenShown("/TodayNewsDialogWindow/_detail/_xmlTextPanel/body/XMLItem0004");
			_game.TapWhenShown("/EventDescriptionScene/_xmlTextPanel/body/XMLItem0001");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/event/ranking", 300));
			// The ranking query must carry the event, term 1 and raid type 1 in this order.
			Assert.Contains("event_id=27&term_number=1&raid_type=1", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("佐藤次郎"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AnEventMissingFromTheMasterDataIsRefusedBackToMyPage()
		{
			LogIn(server => {
				string startup = Path.Combine(server, "android", "startup.json");
				// The banner link now names event 99, so the client refuses it before asking the
				// server for details.
				File.WriteAllText(startup, File.ReadAllText(startup).Replace("EventMainScene?27", "EventMainScene?99"));
			});
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/MyPageMainScene/_pageManager/BannerPageContent_001");
			Assert.True(_game.ScreenShows("event_data_error_title"));
			Assert.DoesNotContain("event/detail", _game.ServerLog.ToString());
			_game.TapWhenShown("/SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab00");
			// A tappable news button shows that My Page is back on top.
			Assert.True(_game.ScreenShows("tap /MyPageMainScene/_newsButton"));
		}

		const string CorpsEnemy = "/CorpsScene/_corpsController/_enemyController/_corpsEnemyAvatarPrefab(Clone)/_rectMessage";

		/// <summary>From the member's login into the Corps stage (raid/corps/enter), past its help and with 控球 chosen.</summary>
		void EnterCorps(Action<string> edit = null)
		{
			LogIn(edit);
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_practiceTab");
			_game.TapWhenShown("/PracticeListScene/OnSpecialPracticeButtonClick");
			// The fourth area, index 3, is the event's, and its name is checked before it is
			// tapped.
			Assert.True(_game.ScreenShows("label /PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000003/_areaName: 邪球團來襲"));
			_game.TapWhenShown("/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000003");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/corps/enter  {\"event_id\":27,\"player_id\":10", 300));
			_game.TapWhenShown("/CorpsHelpWindow/OnTapCloseButton");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			// The 20 from necessary_physical in enter.json shows as -20 once an ability is picked.
			Assert.True(_game.ScreenShows("number /CorpsScene/_corpsController/_uiController/_needPhysical: -20"));
		}

		[Fact]
		public void CorpsStagesBattingGameEndsInItsCompleteAndResult()
		{
			EnterCorps();
			_game.TapWhenShown(CorpsEnemy);
			_game.TapWhenShown(CorpsEnemy);
			Assert.True(_game.ScreenShows("label /ExplanationBoardScene/_titleLabel: explanation_board_minigame_corps_title"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			// prepare_start carries the chosen ability and enemy, and start then carries the corps
			// token.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/corps/prepare_start  {\"event_id\":27,\"ability_type\":6,\"team_corps_raid_enemy_id\":270101", 300));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/corps/start  {\"event_id\":27,\"corps_token\":\"corps-token-0001\"", 300));
			// The batting game opens on the mini-game UI with the chosen enemy.
			_game.TapWhenShown("/MiniGameUIScene/_common/_tap/_rectMessage");
			Assert.True(_game.ScreenShows("label /MiniGameUIScene/_corps/_normalHpPrefab(Clone)/_nameLabel: 邪球團打者"));
			// The member swings at each pitch; the stage's complete carries what the swings dealt, and its result shows.
			EventStageTests.SwingUntil(_game, "POST /api/raid/corps/complete");
			Assert.Contains("\"corps_token\":\"corps-token-0001\",\"damage_dealt\":", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("label /MiniGameUIScene/_common/_result/_corpsResultPrefab(Clone)/PracticeAbilityViewer(Clone)/_abilityName: 控　球"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TooLittleStaminaForTheCorpsEnemyOpensTheRecovery()
		{
			EnterCorps(server => {
				string enter = Path.Combine(server, "member", "raid", "corps", "enter.json");
				// Raising the cost to 200 makes the second tap open recovery instead of the board,
				// and no prepare_start is sent.
				File.WriteAllText(enter, File.ReadAllText(enter).Replace("\"necessary_physical\": 20,", "\"necessary_physical\": 200,"));
			});
			_game.TapWhenShown(CorpsEnemy);
			_game.TapWhenShown(CorpsEnemy);
			Assert.True(_game.ScreenShows("label /RecoveryPhysicalWindow/_dialog/titleLabel: recovery_physical_window_title"));
			Assert.DoesNotContain("prepare_start", _game.ServerLog.ToString());
		}

		[Fact]
		public void CorpsCheerCardWithoutOneAsksToGoToTheShop()
		{
			EnterCorps();
			_game.TapWhenShown("/CorpsScene/OnCardButtonClick");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: go_to_shop_to_buy_bp_up_card_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			// Declining the shop sends no item request.
			Assert.DoesNotContain("consume_item", _game.ServerLog.ToString());
			// No resumes the stage: the enemy's second tap opens its board.
			_game.TapWhenShown(CorpsEnemy);
			_game.TapWhenShown(CorpsEnemy);
			Assert.True(_game.ScreenShows("label /ExplanationBoardScene/_titleLabel: explanation_board_minigame_corps_title"));
		}
	}
}
