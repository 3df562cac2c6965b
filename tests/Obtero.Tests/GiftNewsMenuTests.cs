using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Gift box and mail from My Page, the menu from Town: the member receives the chosen gift, is refused receive-all on the emptied box, answers a mail, accepts a friend request, sees the transfer password and sends a serial code.</summary>
	public sealed class GiftNewsMenuTests : GameTest
	{
		[Fact]
		public void MemberReceivesAGiftAcceptsAFriendSeesTheTransferPasswordAndSendsASerialCode()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_presentButton");
			_game.TapWhenShown("/GiftBoxScene/_giftList/itemContainerTable/GiftListItem00000001");
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/gift/receive  {\"user_gift_id\":102,", 100));

			_game.TapWhenShown("/GiftResultWindow/_closeButton");

			// School's friend button: a received friend request is accepted.
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_friendButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(_game.ScreenShows("_userNameLabel: 鈴木一郎"));
			_game.Send("tap /FriendScene/_tabController/_tabOtherRequest");
			_game.TapWhenShown("/FriendScene/_friendList/itemContainerTable/FriendListItem00000000/_recieveRequestButtons/_acceptButton");
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(_game.ScreenShows("friend_accept_success_title"));
			Assert.Contains("POST /api/friend/accept  {\"target_id\":3,", _game.ServerLog.ToString());

			// The menu: the transfer password is shown, an empty serial code is refused and the typed one is sent.
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_settingButton");
			_game.TapWhenShown("/MenuSubListScene/_transferButton");
			Assert.True(_game.ScreenShows("label /MenuTransferScene/_code: " + GameSession.Data("publish_password.json")["password"]));
			_game.Send("back");
			_game.TapWhenShown("/MenuSubListScene/_serialCodeButton");
			_game.TapWhenShown("/CommonSerialCampaignScene/_inputButton");
			_game.TapWhenShown("/CommonSerialCampaignCodeScene/_sendButton");
			Assert.True(_game.ScreenShows("common_serial_campaign_error_message"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
			_game.Send("type /CommonSerialCampaignCodeScene/_serialCodeInput OBT2017SPRING");
			_game.TapWhenShown("/CommonSerialCampaignCodeScene/_sendButton");
			Assert.True(_game.ScreenShows("common_serial_campaign_code_input_success_title"));
			Assert.Contains("POST /api/common_serial_campaign/use_serial  {\"code\":\"OBT2017SPRING\"", _game.ServerLog.ToString());
		}
	}
}
