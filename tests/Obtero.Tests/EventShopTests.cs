using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Events: the event shop sells the event's items; an extra incentive from the login shows its gifts and ends.</summary>
	public sealed class EventShopTests : GameTest
	{
		[Fact]
		public void MemberBuysTheChosenEventItemInTheEventShop()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_shopButton");
			// While the event shop sells, the event root takes the top menu's place.
			_game.TapWhenShown("/ShopTopScene/_eventRoot/_Event");

			const string Rows = "/ShopEventScene/_listContainer/itemContainerTable/OtherItemListItem0000000";
			Assert.True(_game.ScreenShows("label " + Rows + "0/_nameLabel: BP應援卡"));
			Assert.True(_game.ScreenShows("label " + Rows + "1/_nameLabel: 邪球團徽章"));
			_game.TapWhenShown(Rows + "1");
			_game.TapWhenShown("/ShopCommonWindow/_buttonTable/_button1");
			Assert.True(_game.ScreenShows("label /ShopCommonWindow/_balloon/_serifText/label: shop_common_purchase_confirm_serif"));
			_game.TapWhenShown("/ShopCommonWindow/_buttonTable/_button1");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/shop/purchase  {\"shop_item_id\":2702,\"amount\":1,"));
			Assert.True(_game.ScreenShows("shop_common_purchase_result_serif_other_item"));
			Assert.True(_game.ScreenShows("number /ShopEventScene/currentCoinNumber: " + GameSession.Data("member/shop/purchase.json")["after_coin"]));
		}

		[Fact]
		public void TheLoginsExtraIncentiveShowsItsGiftsAndItsCompleteGoesOnToMyPage()
		{
			_game.Launch(member: true, edit: server =>
			{
				string login = Path.Combine(server, "login.json");
				File.WriteAllText(login, File.ReadAllText(login).Replace("\"incentive_ids\": []", "\"incentive_ids\": [7]"));
			});
			_game.TapWhenShown("/TopScene/_tapToStart");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/login/incentive_info incentive_id=7&", 600));

			// The standing story's line waits for the skip tap, then each gift slides in; the last one brings the complete button.
			const string Skip = "/ExtraIncentiveScene/_extraAnime/_skipButtonObj";
			const string Amount = "number /ExtraIncentiveScene/_extraAnime/_displayedItem/_itemIcon/_amountNumber: ";
			var reply = GameSession.Data("member/login/incentive_info.json");
			Assert.True(_game.ScreenShows("label /ExtraIncentiveScene/_extraAnime/_characterTalker/_text: " + reply["standing_story"]["story_serifs"][0]["serif"]));
			_game.TapWhenShown(Skip);
			Assert.True(_game.ScreenShows(Amount + reply["user_gifts"][0]["amount"]));
			_game.TapWhenShown(Skip);
			Assert.True(_game.ScreenShows(Amount + reply["user_gifts"][1]["amount"]));
			_game.TapWhenShown("/ExtraIncentiveScene/_completeButton");

			// The incentive is received: the start goes on to My Page once, with its login bonus.
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite", 120);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/mypage"));
			Assert.True(_game.ScreenShows("tap /TodayNewsDialogWindow/_closeButton"));
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(_game.ServerLog.ToString(), "login/incentive_info"));
		}

		[Fact]
		public void AnExtraIncentiveWithNoGiftsStillBringsItsCompleteButton()
		{
			_game.Launch(member: true, edit: server =>
			{
				Replace("login.json", "\"incentive_ids\": []", "\"incentive_ids\": [7]")(server);
				string info = Path.Combine(server, "member", "login", "incentive_info.json");
				var reply = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(info));
				reply["user_gifts"] = new Newtonsoft.Json.Linq.JArray();
				File.WriteAllText(info, reply.ToString());
			});
			_game.TapWhenShown("/TopScene/_tapToStart");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/login/incentive_info incentive_id=7&", 600));

			// The standing story's line waits for the skip tap; with no gift to slide in, the complete button follows it.
			_game.TapWhenShown("/ExtraIncentiveScene/_extraAnime/_skipButtonObj");
			_game.TapWhenShown("/ExtraIncentiveScene/_completeButton");
			_game.TapWhenShown("/LoginBonusScene/_trailer/_startSprite", 120);
		}
	}
}
