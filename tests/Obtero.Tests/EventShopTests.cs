using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Events: the event shop sells the event's items.</summary>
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
	}
}
