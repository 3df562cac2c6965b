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
			Assert.Contains("event_id=27&term_number=1&raid_type=1", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("佐藤次郎"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>The event's shop item (the cheer card, shop type 2) on sale in the startup data; while one is, the shop top shows the event menu alone.</summary>
		static void EventShopItem(string server)
		{
			string startup = Path.Combine(server, "android", "startup.json");
			File.WriteAllText(startup, File.ReadAllText(startup).Replace("\"shop_items\": [", "\"shop_items\": [\n\t\t{\"id\": 27, \"item_id\": 2701, \"coin\": 200, \"gold\": 0, \"amount\": 1, \"type\": 2, \"sort_order\": 1, \"start_at\": \"2017-01-01 00:00:00\", \"end_at\": \"2037-12-31 23:59:59\"},"));
		}

		[Fact]
		public void EventShopBuysTheEventItem()
		{
			LogIn(EventShopItem);
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_shopButton");
			_game.TapWhenShown("/ShopTopScene/_eventRoot/_Event");
			Assert.True(_game.ScreenShows("OtherItemListItem00000000/_nameLabel: 邪球團應援卡"));
			_game.TapWhenShown("/ShopEventScene/_listContainer/itemContainerTable/OtherItemListItem00000000");
			_game.TapWhenShown("/ShopCommonWindow/_buttonTable/_button1");
			Assert.True(_game.ScreenShows("shop_common_purchase_confirm_serif"));
			_game.TapWhenShown("/ShopCommonWindow/_buttonTable/_button1");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/shop/purchase", 300));
			Assert.Contains("\"shop_item_id\":27", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("shop_common_purchase_result_serif_other_item"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AnExtraIncentiveShowsItsGiftAndEndsOnSkipAndComplete()
		{
			// The login hands an incentive and the day's login bonus is already taken.
			_game.Launch(member: true, server => {
				string login = Path.Combine(server, "login.json");
				File.WriteAllText(login, File.ReadAllText(login).Replace("\"incentive_ids\": []", "\"incentive_ids\": [2701]"));
				string mypage = Path.Combine(server, "member", "mypage.json");
				var content = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(mypage));
				content["bonuses"] = new Newtonsoft.Json.Linq.JArray();
				File.WriteAllText(mypage, content.ToString());
			});
			_game.TapWhenShown("/TopScene/_tapToStart");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/login/incentive_info incentive_id=2701", 600));
			string serif = GameSession.Data("member/login/incentive_info.json")["standing_story"]["story_serifs"][0]["serif"].ToString();
			Assert.True(_game.ScreenShows("label /ExtraIncentiveScene/_extraAnime/_characterTalker/_text: " + serif));
			_game.TapWhenShown("/ExtraIncentiveScene/_extraAnime/_skipButtonObj");
			Assert.True(_game.ScreenShows("label /ExtraIncentiveScene/_extraAnime/_displayedItem/_giftName"));
			_game.TapWhenShown("/ExtraIncentiveScene/_completeButton");
			Assert.True(_game.ScreenShows("tap /MyPageMainScene/_newsButton", 120));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AnEventMissingFromTheMasterDataIsRefusedBackToMyPage()
		{
			LogIn(server => {
				string startup = Path.Combine(server, "android", "startup.json");
				File.WriteAllText(startup, File.ReadAllText(startup).Replace("EventMainScene?27", "EventMainScene?99"));
			});
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/MyPageMainScene/_pageManager/BannerPageContent_001");
			Assert.True(_game.ScreenShows("event_data_error_title"));
			Assert.DoesNotContain("event/detail", _game.ServerLog.ToString());
			_game.TapWhenShown("/SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab00");
			Assert.True(_game.ScreenShows("tap /MyPageMainScene/_newsButton"));
		}
	}
}
