using System;
using System.IO;
using Obtero.Models.Data;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The shop: a member buys a chosen drink with coins, buys and sells a cap, exchanges gold for coins, receives the IAP shop's gift; too little gold opens the shortage window.</summary>
	public sealed class ShopTests : GameTest
	{
		const string Rows = "/ShopOtherScene/_listContainer/itemContainerTable/OtherItemListItem0000000";
		const string Buttons = "/ShopCommonWindow/_buttonTable/_button";
		const string Buy = "/ShopAvatarItemScene/_menuButtonsRoot/_buyButton";
		const string Exchanges = "/ShopExchangeGoldScene/_goldList/itemContainerTable/ShopExchangeGoldListItem0000000";

		void OpenTownShop(Action<string> edit = null)
		{
			_game.Launch(member: true, edit: edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_shopButton");
		}

		/// <summary>The shop top's Buy or Sell menu, then its entry.</summary>
		void Choose(string menu, string entry)
		{
			_game.TapWhenShown("/ShopTopScene/_eventRoot/_" + menu + "Item");
			_game.TapWhenShown("/ShopTopScene/_choose" + menu + "ItemMenu/_" + entry);
		}

		[Fact]
		public void MemberBuysADrinkAndTooLittleGoldOpensTheShortageWindow()
		{
			OpenTownShop();
			Choose("Buy", "Other");

			// The first row (100 coins) is chosen, the counter's + makes it two, confirmed and bought: the coins drawn go from 1000 to 900.
			Assert.True(_game.ScreenShows("number /ShopOtherScene/currentCoinNumber: 1000"));
			_game.TapWhenShown(Rows + "0");
			// Rows stand, so the list's no-item label stays hidden with the list's no-item root.
			Assert.False(_game.ScreenShows("other_item_no_item_all", 2));
			_game.TapWhenShown("/ShopCommonWindow/_counter/_plusButton");
			Assert.True(_game.ScreenShows("number /ShopCommonWindow/_priceView/_priceNumber: 200"));
			_game.TapWhenShown(Buttons + "1");
			Assert.True(_game.ScreenShows("label /ShopCommonWindow/_balloon/_serifText/label: shop_common_purchase_confirm_serif"));
			_game.TapWhenShown(Buttons + "1");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/shop/purchase  {\"shop_item_id\":1,\"amount\":2,"));
			Assert.True(_game.ScreenShows("shop_common_purchase_result_serif_other_item"));
			Assert.True(_game.ScreenShows("number /ShopOtherScene/currentCoinNumber: 900"));

			// The second row costs 100 gold and the member has 50: the shortage window, no purchase.
			_game.TapWhenShown(Buttons + "0");
			_game.TapWhenShown(Rows + "1");
			_game.TapWhenShown(Buttons + "1");
			Assert.True(_game.ScreenShows("label /ShopCommonWindow/_balloon/_serifText/label: shop_common_purchase_confirm_serif"));
			_game.TapWhenShown(Buttons + "1");
			Assert.True(_game.ScreenShows("label /CoinGoldShortageWindow/_dialog/titleLabel: purchase_fail_shortage_dialog_title"));
			Assert.DoesNotContain("\"shop_item_id\":2", _game.ServerLog.ToString());
		}

		[Fact]
		public void ATypedSellAmountShowsItsTotal()
		{
			OpenTownShop();
			Choose("Sell", "Other");
			// 體力飲料 sells for 50 a bottle; two typed into the amount show 100.
			_game.TapWhenShown("/ShopSellOtherScene/_listContainer/itemContainerTable/OtherItemListItem00000005");
			Assert.True(_game.ScreenShows("number /ShopConfirmWindow/_valueLabelForItem: 50"));
			_game.Send("type /ShopConfirmWindow/_requestAmounts/_currentValueLabel 2");
			Assert.True(_game.ScreenShows("number /ShopConfirmWindow/_valueLabelForItem: 100"));
		}

		[Fact]
		public void MemberBuysAndSellsTheChosenCap()
		{
			OpenTownShop();
			Choose("Buy", "AvatarItem");
			_game.TapWhenShown("/ShopAvatarItemScene/_itemList/itemContainerTable/ShopItemListItem00000000");
			Assert.True(_game.ScreenShows("label /ShopAvatarItemScene/_itemNameRoot/_itemNameLabel: 黃色球帽"));
			// Sorting clears the choice, and the buy button and the item's name go with it: nothing chosen, nothing to buy.
			_game.TapWhenShown("/ShopAvatarItemScene/_sortButton");
			_game.TapWhenShown("/SortMenuWindow/_table/_sortMenuButtonPrefab001");
			_game.Send("frames 60");
			_game.Send("tap " + Buy);
			Assert.True(GameSession.WaitFor(_game.Output, "no active object at " + Buy));
			Assert.False(_game.ScreenShows("_itemNameLabel: 黃色球帽", 2));
			_game.TapWhenShown("/ShopAvatarItemScene/_itemList/itemContainerTable/ShopItemListItem00000000");
			_game.TapWhenShown(Buy);
			_game.TapWhenShown(Buttons + "1");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/shop/purchase  {\"shop_item_id\":3,\"amount\":1,"));
			Assert.True(_game.ScreenShows("shop_common_purchase_result_serif_avatar_item"));
			_game.TapWhenShown(Buttons + "0");
			_game.Send("frames 150");
			_game.Send("back");

			// The add-on tab lists the member's add-on (木製球棒) at its sale coin.
			Choose("Sell", "ExtensionAndSkillBook");
			Assert.True(_game.ScreenShows("number /ShopSellOtherScene/_listContainer/itemContainerTable/OtherItemListItem00000002/_priceLabel: 50"));
			_game.Send("frames 150");
			_game.Send("back");

			// The sell list holds the equipped red cap, which is not for sale, and the yellow one.
			Choose("Sell", "AvatarItem");
			_game.TapWhenShown("/ShopSellAvatarItemScene/_itemList/itemContainerTable/ShopItemListItem00000001");
			Assert.True(_game.ScreenShows("label /ShopConfirmWindow/_itemName: 黃色球帽"));
			Assert.True(_game.ScreenShows("number /ShopConfirmWindow/_valueLabelForItem: 150"));
			_game.TapWhenShown("/ShopConfirmWindow/_decideButton");
			_game.TapWhenShown(Buttons + "1");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/shop/sale  {\"user_item_id\":210,\"amount\":1,"));
			Assert.True(_game.ScreenShows("shop_common_sell_result_serif"));
			Assert.True(_game.ScreenShows("number /ShopSellAvatarItemScene/currentCoinNumber: 1050"));
		}

		/// <summary>Past the sell cap of 20, the sell confirmations show the 25 drinks and cakes held.</summary>
		[Fact]
		public void TheSellConfirmationsShowTheAmountHeldPastTheSellCap()
		{
			OpenTownShop(dir => {
				string userinfo = Path.Combine(dir, "member", "userinfo.json");
				File.WriteAllText(userinfo, File.ReadAllText(userinfo)
					.Replace("\"item_id\": 10001,\n\t\t\t\"having_amount\": 3", "\"item_id\": 10001,\n\t\t\t\"having_amount\": 25")
					.Replace("\"cutie_growth_item_id\": 1,\n\t\t\t\"having_amount\": 3", "\"cutie_growth_item_id\": 1,\n\t\t\t\"having_amount\": 25"));
			});
			Choose("Sell", "Other");
			const string SellRows = "/ShopSellOtherScene/_listContainer/itemContainerTable/OtherItemListItem0000000";
			_game.TapWhenShown(SellRows + "5");
			Assert.True(_game.ScreenShows("number /ShopConfirmWindow/_currentAmount: 25"));
			_game.TapWhenShown("/ShopConfirmWindow/_closeButton");
			_game.TapWhenShown(SellRows + "2");
			Assert.True(_game.ScreenShows("number /ShopCutieItemConfirmWindow/_currentAmount: 25"));
		}

		[Fact]
		public void MemberExchangesGoldAndTooLittleGoldLeadsToAGoldPurchaseThatBillingLeavesUnpaid()
		{
			OpenTownShop();
			_game.TapWhenShown("/ShopTopScene/_eventRoot/_ExchangeGold");

			// 10 gold for 1000 coins: confirmed, exchanged, the result.
			_game.TapWhenShown(Exchanges + "0/_exchangeButton");
			Assert.True(_game.ScreenShows("label /ShopExchangeGoldConfirmWindow/_dialog/titleLabel: shop_exchange_gold_confirm_title"));
			_game.TapWhenShown("/ShopExchangeGoldConfirmWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/shop/exchange/gold  {\"gold_exchange_id\":1,"));
			Assert.True(_game.ScreenShows("label /ShopExchangeGoldConfirmWindow/_dialog/titleLabel: shop_exchange_gold_result_title"));
			_game.TapWhenShown("/ShopExchangeGoldConfirmWindow/_dialog/buttonContainerTable/buttonPrefab00");

			// 100 gold is more than the 40 left: the shortage window, whose Yes opens the gold packs.
			_game.TapWhenShown(Exchanges + "1/_exchangeButton");
			Assert.True(_game.ScreenShows("label /CoinGoldShortageWindow/_dialog/titleLabel: purchase_fail_shortage_dialog_title"));
			_game.TapWhenShown("/CoinGoldShortageWindow/_dialog/buttonContainerTable/buttonPrefab01");

			// The pack's billing answers cancelled: nothing goes to the server, the packs stay.
			_game.TapWhenShown("/ShopPurchaseGoldWindow/_goldList/itemContainerTable/PurchaseGoldListItem00000000/_buyButton");
			Assert.True(_game.ScreenShows("tap /ShopPurchaseGoldWindow/_goldList/itemContainerTable/PurchaseGoldListItem00000000/_buyButton"));
			string log = _game.ServerLog.ToString();
			Assert.DoesNotContain("\"gold_exchange_id\":2", log);
			Assert.DoesNotContain("/api/market/purchase", log);
		}

		[Fact]
		public void MemberReceivesTheIAPShopsWaitingGift()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_iAPButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/usi_list"));
			_game.TapWhenShown("/IAPShopTopScene/_shopList/itemContainerTable/TextListItem00000000");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/receive_iap_gift  {\"uid\":1,\"shop_iap_id\":\"1\",\"grant_day\":\"1\","));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/bodyLabel: [440000]" + GameSession.Data("iapshop/list.json")["iap"][0]["short_explanation"]));
		}
	}

	/// <summary>A gold pack paid by the billing stand-in, on the test's own call: the order and its query go to the server and the gold it answers is credited.</summary>
	[Collection("engine")]
	public sealed class ShopBillingTests : IDisposable
	{
		readonly TestServer _server = new TestServer();

		public ShopBillingTests()
		{
			TestEngine.Start();
			Config.SetHost(_server.Url);
			MyUserData.Instance.session = "S1";
		}

		public void Dispose()
		{
			AndroidDevice.Billing.PayNext = false;
			_server.Dispose();
		}

		[Fact]
		public void APaidGoldPackIsOrderedQueriedAndCredited()
		{
			SdkTests.SignIn();
			MarketManager.Initialize();
			int? credited = null;
			MarketManager.onPurchased += (gold, message) => credited = gold;
			MyUserData.Instance.gold = 50;
			// The member's reply to the order's query, which also names the trade the order answers with.
			_server.ReplyResult(GameSession.Data("member/market/query_order_galletec.json").ToString());

			AndroidDevice.Billing.PayNext = true;
			MarketManager.RequestPurchase("obtero_gold_100");

			Assert.True(TestEngine.StepUntil(() => credited != null, 600));
			Assert.Equal(150, credited);
			Assert.Equal(150, MyUserData.Instance.gold);
			var requests = _server.Requests;
			Assert.EndsWith("market/purchase_galletec", requests[0].Path);
			Assert.Contains("obtero_gold_100", requests[0].Body + requests[0].Query);
			Assert.EndsWith("market/query_order_galletec", requests[1].Path);
			Assert.Contains("T0001", requests[1].Body + requests[1].Query);
		}
	}
}
