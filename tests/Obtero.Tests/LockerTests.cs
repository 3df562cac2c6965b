using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The locker: a member opens the equipment from My Page's locker and equips another bat.</summary>
	public sealed class LockerTests : GameTest
	{
		[Fact]
		public void MemberEquipsAChosenBat()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_lockerButton");
			_game.TapWhenShown("/LockerScene/_slideRoot/_equipButton");
			_game.TapWhenShown("/EquipScene/_equipView/_slideObject/_equipColumns0/_batColumn/icon");

			// The second bat in the list is the one not equipped; the request carries it with the set's glove and spike.
			_game.TapWhenShown("/EquipScene/_itemListContainer/itemContainerTable/EquippedItemIconListItem00000001");
			_game.TapWhenShown("/EquipScene/_menuRoot/_rightButtonRoot/_equipButtonObj");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/locker/game_item/equip  {\"priority\":1,\"bat_id\":104,\"glove_id\":101,\"spike_id\":103", 300));

			_game.TapWhenShown("/ItemDialogWindow/_closeActionButton");
			_game.TapWhenShown("/EquipScene/_sortFooter/_backButton");
			Assert.True(_game.ScreenShows("label /EquipScene/_equipView/_slideObject/_equipColumns0/_batColumn/nameLabel: 木製球棒"));
			Assert.DoesNotContain("Exception", _game.Output.ToString());
		}
	}
}
