using System;
using System.IO;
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
			Assert.True(_game.ScreenShows("label /EquipScene/_equipView/_slideObject/_equipColumns0/_batColumn/nameLabel: 木製球棒"));
			_game.TapWhenShown("/EquipScene/_sortFooter/_backButton");
			Assert.DoesNotContain("Exception", _game.Output.ToString());
		}

		/// <summary>A member of the middle league (block 2) changes the cap, then puts the wooden bat into the cabinet and takes the golden one out.</summary>
		[Fact]
		public void MemberChangesTheCapAndMovesBatsThroughTheCabinet()
		{
			_game.Launch(member: true, edit: dir => MoveToBlock2(dir));
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_lockerButton");
			_game.TapWhenShown("/LockerScene/_slideRoot/_avatarEquipButton");
			_game.TapWhenShown("/AvatarEquipScene/_capColumn");
			_game.TapWhenShown("/AvatarEquipScene/_itemListContainer/itemContainerTable/EquippedItemIconListItem00000002");
			_game.TapWhenShown("/AvatarEquipScene/_menuRoot/_rightButtonRoot/_equipButtonObj");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"cap_id\":70002", 300));
			_game.TapWhenShown("/ItemDialogWindow/_closeActionButton");
			Assert.True(_game.ScreenShows("label /AvatarEquipScene/_capColumn/_nameLabel: 藍色球帽"));

			_game.TapWhenShown("/CommonScene/_backButton");
			_game.TapWhenShown("/LockerScene/_slideRoot/_cabinetButton");
			_game.TapWhenShown("/CheckBoxWindow/_buttonYes");
			// Yes closes the cabinet's help.
			_game.Send("frames 60");
			Assert.False(_game.ScreenShows("/CheckBoxWindow/", 5));
			_game.TapWhenShown("/LockerScene/_cabinetList/itemContainerTable/LockerCabinetListItem00000000/_cabinetRoot/_depositButton");
			_game.TapWhenShown("/CabinetScene/_cabinetItemList/itemContainerTable/CabinetItemListItem00000000");
			_game.TapWhenShown("/EquipItemDialogWindow/_anotherActionButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cabinet/put_in  {\"user_cabinet_id\":1,\"user_game_item_ids\":[104]", 300));
			_game.TapWhenShown("/CabinetMultipurposeWindow/_okButton");

			_game.TapWhenShown("/CabinetScene/_cabinetModeChangeButtonLabel");
			Assert.True(_game.ScreenShows("label /CabinetScene/_cabinetModeChangeButtonLabel: 存放"));
			_game.TapWhenShown("/CabinetScene/_cabinetItemList/itemContainerTable/CabinetItemListItem00000000");
			Assert.True(_game.ScreenShows("label /EquipItemDialogWindow/_nameLabel: 黃金球棒"));
			_game.TapWhenShown("/EquipItemDialogWindow/_anotherActionButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cabinet/pull_out  {\"user_cabinet_id\":1,\"user_game_item_ids\":[105]", 300));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>The cabinet is refused in the beginners' league, before any request.</summary>
		[Fact]
		public void TheCabinetIsRefusedInTheBeginnersLeague()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_lockerButton");
			_game.TapWhenShown("/LockerScene/_slideRoot/_cabinetButton");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: locker_cabinet_can_not_use_error_title"));
			Assert.DoesNotContain("cabinet/list", _game.ServerLog.ToString());
		}

		/// <summary>A cabinet whose bats fill it refuses one more bat, and nothing is sent.</summary>
		[Fact]
		public void AFullCabinetRefusesADeposit()
		{
			OpenCabinetList(dir => {
				string cabinets = Path.Combine(dir, "member", "cabinet", "list.json");
				File.WriteAllText(cabinets, File.ReadAllText(cabinets).Replace("\"content_amount_bat\": 1,", "\"content_amount_bat\": 2,"));
			});
			_game.TapWhenShown("/LockerScene/_cabinetList/itemContainerTable/LockerCabinetListItem00000000/_cabinetRoot/_depositButton");
			_game.TapWhenShown("/CabinetScene/_cabinetItemList/itemContainerTable/CabinetItemListItem00000000");
			_game.TapWhenShown("/EquipItemDialogWindow/_anotherActionButton");
			Assert.True(_game.ScreenShows("cabinet_capacity_error_message"));
			Assert.DoesNotContain("cabinet/put_in", _game.ServerLog.ToString());
		}

		/// <summary>Taking out counts the selected items of every type against the member's holding limit: with room for one more item, a selected item leaves no room for a second of another type.</summary>
		[Fact]
		public void TakingOutCountsTheSelectedItemsOfEveryTypeAgainstTheHoldingLimit()
		{
			OpenCabinetList(dir => {
				// The member holds 5 items and may hold 6; the cabinet holds a bat and a glove.
				Replace("android/startup.json", "\"max_item_having_amount\": 999", "\"max_item_having_amount\": 6")(dir);
				Replace("member/cabinet/game_item_list.json", "\"user_cabinet_game_items\": [", "\"user_cabinet_game_items\": [\n\t\t{ \"id\": 106, \"user_id\": 1, \"game_item_id\": 20001, \"experience_point\": 0, \"extension_slot\": 0, \"sale_coin\": 10, \"recycle_sale_coin\": 0, \"is_deleted\": 0, \"is_equipped\": 0, \"priority\": 0, \"power\": 2, \"meet\": 2, \"fielding\": 2, \"run\": 2, \"velocity\": 2, \"control\": 2, \"breaking_ball\": 2, \"created_at\": \"2017-01-01 00:00:00\", \"updated_at\": \"2017-01-01 00:00:00\" },")(dir);
			});
			_game.TapWhenShown("/LockerScene/_cabinetList/itemContainerTable/LockerCabinetListItem00000000/_cabinetRoot/_removeButton");
			_game.TapWhenShown("/CabinetScene/OnTapMultiSelect");
			_game.TapWhenShown("/CabinetScene/_cabinetItemList/itemContainerTable/CabinetItemListItem00000000");
			Assert.False(_game.ScreenShows("cabinet_max_having_amount_error_message", 2));
			_game.TapWhenShown("/CabinetScene/_cabinetItemList/itemContainerTable/CabinetItemListItem00000001");
			Assert.True(_game.ScreenShows("cabinet_max_having_amount_error_message"));
			Assert.DoesNotContain("cabinet/pull_out", _game.ServerLog.ToString());
		}

		/// <summary>A member of block 2 logs in with the data copy edited, and opens the locker's cabinet list past its help.</summary>
		void OpenCabinetList(Action<string> edit)
		{
			_game.Launch(member: true, edit: dir => {
				MoveToBlock2(dir);
				edit(dir);
			});
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_lockerButton");
			_game.TapWhenShown("/LockerScene/_slideRoot/_cabinetButton");
			_game.TapWhenShown("/CheckBoxWindow/_buttonYes");
		}

		/// <summary>The member's team moves to block 2, of the middle league, whose members may use the cabinet.</summary>
		static void MoveToBlock2(string dir)
		{
			foreach (string file in new[] { "userinfo.json", "mypage.json" })
			{
				string path = Path.Combine(dir, "member", file);
				File.WriteAllText(path, File.ReadAllText(path).Replace("\"block_id\": 1,", "\"block_id\": 2,"));
			}
		}
	}
}
