using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The cuties: a member gives a growth item from the cutie top and completes it (the speciality learned, the skill book given), changes cutie from the list (refused while an item grows), levels a speciality down, and makes an easy composition in the training room.</summary>
	public sealed class CutieTests : GameTest
	{
		void LogIn(Action<string> edit)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
		}

		/// <summary>Changes the member's userinfo reply.</summary>
		static Action<string> EditUserInfo(Action<Newtonsoft.Json.Linq.JObject> change)
		{
			return dir =>
			{
				string file = Path.Combine(dir, "member", "userinfo.json");
				var info = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
				change(info);
				File.WriteAllText(file, info.ToString());
			};
		}

		void OpenCutieTop(Action<string> edit = null)
		{
			LogIn(edit);
			_game.TapWhenShown("/MyPageMainScene/_cutieButtonSprite");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
		}

		void GiveGrowthItem()
		{
			_game.TapWhenShown("/CutieTopScene/_presentButton");
			_game.TapWhenShown("/CutieTopScene/_itemListContainer/itemContainerTable/CutieItemListItem00000000");
			Assert.True(_game.ScreenShows("label /CutieTopScene/_headerLabel: cutie_present_select"));
			_game.Send("tap /CutieTopScene/_executeButtonSprite");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cutie/growth_item/consume  {\"cutie_growth_item_id\":1,", 300));
		}

		/// <summary>From the cutie top to the list (the top takes the tap once its cutie has stopped talking), where the second cutie's detail opens.</summary>
		void OpenSecondCutie()
		{
			_game.TapWhenShown("/CutieTopScene/_changeButton");
			for (int i = 0; i < 20 && !_game.ScreenShows("label /CommonScene/_titleLabel: header_cutie_list", 3); i++) _game.Send("tap /CutieTopScene/_changeButton");
			_game.TapWhenShown("/CutieListScene/_listContoller/_primaryDesks/CutieListItem1");
			Assert.True(_game.ScreenShows("label /CutieListScene/_detailContoller/_cutieName: 小梅"));
		}

		/// <summary>The dialog with the title asks; its Yes sends the request.</summary>
		void ConfirmSends(string title, string request)
		{
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: " + title));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, request, 300));
		}

		/// <summary>The result dialog shows the label and closes on its OK.</summary>
		void CloseResult(string label)
		{
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/" + label));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");
		}

		[Fact]
		public void MemberGivesAndCompletesAGrowthItemThenChangesCutie()
		{
			OpenCutieTop();
			GiveGrowthItem();

			_game.TapWhenShown("/CutieTopScene/_completeButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cutie/growth_item/complete", 300));
			_game.TapWhenShown("/CutieGrowthCompleteDialogWindow/_closeButton");
			Assert.True(_game.ScreenShows("label /CutieTopScene/_specialitiesLearnPanel/_specialityName: 料理 Lv1"));
			_game.TapWhenShown("/CutieTopScene/_specialitiesLearnPanel/_nextButton");
			_game.TapWhenShown("/CutieTopScene/_loveLevelGaugeMaxPanel/_nextButton");
			Assert.True(_game.ScreenShows("label /CutieSkillBookAnimationScene/_itemInfoDialog/_skillBookMessage: cutie_skillbook_get_message"));
			_game.TapWhenShown("/CutieSkillBookAnimationScene/_nextButton");
			_game.TapWhenShown("/CutieSkillBookAnimationScene/_completeButton");
			Assert.True(_game.ScreenShows("label /CutieTopScene/_loveMeter/_loveRankLabelTxt: 好朋友"));

			OpenSecondCutie();
			_game.TapWhenShown("/CutieListScene/_detailContoller/_changeButton");
			ConfirmSends("cutie_change_confirm_title", "POST /api/cutie/change  {\"cutie_id\":202,");
			CloseResult("titleLabel: cutie_change_success_title");
			Assert.True(_game.ScreenShows("label /CutieTopScene/_cutieName: 小梅"));
		}

		/// <summary>A tap on the cutie, who has no touch line in the member's data, leaves her quiet, and the list still opens.</summary>
		[Fact]
		public void TappingTheCutieWithNoTouchLineLeavesHerQuiet()
		{
			OpenCutieTop();
			_game.TapWhenShown("/CutieTopScene/OnTapCutie");
			OpenSecondCutie();
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void ChangingCutieWhileAnItemGrowsIsRefused()
		{
			OpenCutieTop();
			GiveGrowthItem();

			OpenSecondCutie();
			_game.TapWhenShown("/CutieListScene/_detailContoller/_changeButton");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: cutie_change_fail_title"));
			Assert.DoesNotContain("cutie/change", _game.ServerLog.ToString());
		}

		[Fact]
		public void MemberLevelsDownTheSecondCutiesSpeciality()
		{
			// The member has raised the second cutie before: her cooking is at level 2.
			OpenCutieTop(EditUserInfo(info => ((Newtonsoft.Json.Linq.JArray)info["user_cuties"]).Add(GameSession.Data("member/cutie/change.json")["cutie_change_info"]["user_cutie"])));

			OpenSecondCutie();
			_game.TapWhenShown("/CutieListScene/_detailContoller/_levelDownButton");
			Assert.True(_game.ScreenShows("label /CutieSpecialityLevelDownScene/_before/_specialityName: 料理 Lv2"));
			_game.TapWhenShown("/ExplanationBoardHelpWindow/_closeButton");
			_game.TapWhenShown("/CutieSpecialityLevelDownScene/_levelDownButton");
			ConfirmSends("cutie_level_down_dialog_title", "POST /api/cutie/utility_item/consume  {\"user_cutie_id\":2,\"speciality_id\":2,\"cutie_utility_item_id\":1,");
			CloseResult("bodyLabel: [430000]cutie_level_down_result_message[-]");
			Assert.True(_game.ScreenShows("label /CutieSpecialityLevelDownScene/_before/_specialityName: 料理 Lv1"));
		}

		[Fact]
		public void MemberCancelsTheGrowingItem()
		{
			// The item given grows for a long time.
			OpenCutieTop(dir =>
			{
				string file = Path.Combine(dir, "member", "cutie", "growth_item", "consume.json");
				File.WriteAllText(file, File.ReadAllText(file).Replace("2017-01-01 00:01:00", "2099-01-01 00:00:00"));
			});
			GiveGrowthItem();

			_game.TapWhenShown("/CutieTopScene/_presentButton");
			ConfirmSends("cutie_growth_cancel_confirm_title", "POST /api/cutie/growth_item/cancel");
			CloseResult("titleLabel: cutie_growth_cancel_complete_title");
		}

		[Fact]
		public void ABadConditionRefusesTheCancelUntilCured()
		{
			// The member's item is growing and her cutie has caught a cold (condition 1, which the cure item 1 treats).
			OpenCutieTop(EditUserInfo(info => info["user_cutie_growth_item_progress"] = Newtonsoft.Json.Linq.JObject.Parse(
				"{ \"id\": 1, \"user_id\": 1, \"cutie_growth_item_id\": 1, \"cutie_condition_type\": 1, \"cutie_condition_start_at\": \"2017-01-01 00:00:30\", \"start_at\": \"2017-01-01 00:00:00\", \"end_at\": \"2099-01-01 00:00:00\" }")));

			_game.TapWhenShown("/CutieTopScene/_presentButton");
			CloseResult("titleLabel: cutie_growth_cancel_bad_condition_title");
			Assert.DoesNotContain("growth_item/cancel", _game.ServerLog.ToString());

			_game.TapWhenShown("/CutieTopScene/OnTapCutie");
			_game.TapWhenShown("/CutieCureItemSelectDialogWindow/_cureItem0");
			_game.TapWhenShown("/CutieCureItemSelectDialogWindow/_useButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cutie/cure_item/consume  {\"cutie_cure_item_id\":1,", 300));
			_game.TapWhenShown("/CutieTopScene/_completeButton");
		}

		/// <summary>Town, the training room's easy composition and the list of the filter's bats with the extensions that fit them.</summary>
		void OpenEasyCompositionList(Action<string> edit)
		{
			LogIn(edit);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_extensionButton");
			_game.TapWhenShown("/TrainingTopScene/_extensionButton");
			_game.TapWhenShown("/TrainingRoomTopScene/_easyCompositionButton");
			_game.TapWhenShown("/ExplanationBoardHelpWindow/_closeButton");
			_game.TapWhenShown("/EasyCompositionItemSelectScene/_listButton");
		}

		/// <summary>The easy composition's list, the first row's dialog and its decide.</summary>
		void DecideEasyComposition(Action<string> edit = null)
		{
			OpenEasyCompositionList(edit);
			Assert.True(_game.ScreenShows("label /EasyCompositionItemSelectScene/_itemList/itemContainerTable/EasyCompositionItemListItem00000000/_baseItemName: 木製球棒"));
			_game.TapWhenShown("/EasyCompositionItemSelectScene/_itemList/itemContainerTable/EasyCompositionItemListItem00000000");
			_game.TapWhenShown("/EasyCompositionItemDialogWindow/OnTapDecideButton");
		}

		[Fact]
		public void MemberMakesAnEasyComposition()
		{
			DecideEasyComposition();
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/extension/convertandattach  {\"user_game_item_id\":104,\"user_extension_id\":1,", 300));
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/SubmitExtensionAnimationScene/_submitExtensionAnimation/_okButton");
			Assert.True(_game.ScreenShows("label /EasyCompositionItemSelectScene/_itemList/itemContainerTable/EasyCompositionItemListItem00000000/_baseItemName: 木製球棒"));
			Assert.True(_game.ScreenShows("number /EasyCompositionItemSelectScene/_userCoinNumber: 900"));
		}

		[Fact]
		public void EasyCompositionListsTheUnlockedOneOfTwoIdenticalExtensions()
		{
			// A copy of extension 1 as extension 3, and extension 1 locked: the bat's rows are still with extension 3 and with extension 2.
			OpenEasyCompositionList(EditUserInfo(info => {
				var extensions = (Newtonsoft.Json.Linq.JArray)info["user_extensions"];
				var copy = extensions[0].DeepClone();
				copy["id"] = 3;
				extensions.Add(copy);
				info["locked_user_extension_ids"] = new Newtonsoft.Json.Linq.JArray(1);
			}));
			Assert.True(_game.ScreenShows("label /EasyCompositionItemSelectScene/_itemList/itemContainerTable/EasyCompositionItemListItem00000001/_baseItemName: 木製球棒"));
		}

		[Fact]
		public void EasyCompositionShortOfCoinsIsRefused()
		{
			DecideEasyComposition(EditUserInfo(info => info["user"]["coin"] = 50));
			Assert.True(_game.ScreenShows("label /CoinGoldShortageWindow/_dialog/titleLabel: purchase_fail_shortage_dialog_title"));
			Assert.DoesNotContain("convertandattach", _game.ServerLog.ToString());
		}
	}
}
