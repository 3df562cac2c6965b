using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The shop: a member buys a chosen drink with coins, and a gold-priced one is refused for too little gold.</summary>
	public sealed class ShopTests : IDisposable
	{
		const string Rows = "/ShopOtherScene/_listContainer/itemContainerTable/OtherItemListItem0000000";
		const string Buttons = "/ShopCommonWindow/_buttonTable/_button";
		readonly GameSession _game = new GameSession();

		public void Dispose()
		{
			_game.Dispose();
		}

		[Fact]
		public void MemberBuysADrinkAndTooLittleGoldOpensTheShortageWindow()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_shopButton");
			_game.TapWhenShown("/ShopTopScene/_topMenuRoot/_BuyItem");
			_game.TapWhenShown("/ShopTopScene/_chooseBuyItemMenu/_Other");

			// The first row (100 coins) is chosen, confirmed and bought.
			_game.TapWhenShown(Rows + "0");
			_game.TapWhenShown(Buttons + "1");
			Assert.True(_game.ScreenShows("label /ShopCommonWindow/_balloon/_serifText/label: shop_common_purchase_confirm_serif"));
			_game.TapWhenShown(Buttons + "1");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/shop/purchase  {\"shop_item_id\":1,\"amount\":1,"));
			Assert.True(_game.ScreenShows("shop_common_purchase_result_serif_other_item"));

			// The second row costs 100 gold and the member has 50: the shortage window, no purchase.
			_game.TapWhenShown(Buttons + "0");
			_game.TapWhenShown(Rows + "1");
			_game.TapWhenShown(Buttons + "1");
			Assert.True(_game.ScreenShows("label /ShopCommonWindow/_balloon/_serifText/label: shop_common_purchase_confirm_serif"));
			_game.TapWhenShown(Buttons + "1");
			Assert.True(_game.ScreenShows("label /CoinGoldShortageWindow/_dialog/titleLabel: purchase_fail_shortage_dialog_title"));
			Assert.DoesNotContain("\"shop_item_id\":2", _game.ServerLog.ToString());
		}
	}
}
