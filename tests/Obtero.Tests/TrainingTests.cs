/*
 * Drives the game through Town's training screens by tapping UI paths in order, checking what the
 * screen shows and which requests reach the server log, and also checks one background prefab
 * directly in the engine. Each TrainingTests test launches the member's session and logs in. Some
 * tests first pass an edit callback that rewrites a JSON file in the launch data directory. Every
 * test closes the news dialog and walks the Town tab and the extension button before taking a
 * training top button. The training-room tests share OpenTrainingRoom and then
 * ChooseTheTrainedBatToConvert, in that order. Coin costs are read from the count the room shows
 * afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Training: from Town's training top the member learns a skill from a note, and removes one with the remover note.</summary>
	public sealed class TrainingTests : GameTest
	{
		[Fact]
		public void MemberLearnsASkillFromTheNoteAPitcherCanUse()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_extensionButton");
			_game.TapWhenShown("/TrainingTopScene/_trainingSkillButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/TrainingSkillScene/OnTapNoteSelect");
			// The first row is the pitcher's note (the batter's note is refused to a pitcher and has no tap).
			_game.TapWhenShown("/TrainingSkillSelectNoteScene/_list/itemContainerTable/TrainingSkillNoteListItem00000000");
			_game.TapWhenShown("/TrainingSkillSelectNoteScene/_decideButton");
			_game.TapWhenShown("/TrainingSkillScene/_decideButton");
			// The learn request must name player 10, skill book 2 and the user's book 5002,
			// reached by choosing the first note row.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/player/skill/learn  {\"player_id\":10,\"skill_book_id\":2,\"user_skill_book_id\":5002"));
			// The learning animation ends on the player's new skill.
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			// The skill name is checked twice: on the animation's skill panel, then, after OK, on
			// the skill screen's first panel, so the new skill shows in both places.
			Assert.True(_game.ScreenShows("label /TrainingSkillAnimationScene/_trainingSkillAnimation/_playerAnimationDetailPanel/_animationUIPanel/_skillPanelPrefab(Clone)/_skillName: 球威"));
			_game.TapWhenShown("/TrainingSkillAnimationScene/_trainingSkillAnimation/_okButton");
			Assert.True(_game.ScreenShows("label /TrainingSkillScene/_detail/_skillPanelRoot0/_skillPanelPrefab(Clone)/_skillName: 球威"));
		}

		[Fact]
		public void MemberRemovesASkillWithTheRemoverNote()
		{
			// The member's player holds the pitcher's skill that the note teaches.
			_game.Launch(member: true, data => {
				string userinfo = Path.Combine(data, "member", "userinfo.json");
				File.WriteAllText(userinfo, File.ReadAllText(userinfo).Replace("\"player_skills\": []",
					"\"player_skills\": [{\"id\": 6001, \"player_id\": 10, \"skill_id\": 2, \"experience_point\": 0, \"max_experience_point\": 10, \"skill_book_series_id\": 2}]"));
			});
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_extensionButton");
			_game.TapWhenShown("/TrainingTopScene/_trainingSkillRemoveButton");
			// The two explanation board pages are told apart by their text keys, one checked
			// before each dismissing tap.
			Assert.True(_game.ScreenShows("label /ExplanationBoardScene/_character/_text: explanation_board_remove_skill_0"));
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(_game.ScreenShows("label /ExplanationBoardScene/_character/_text: explanation_board_remove_skill_1"));
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/TrainingSkillRemoveScene/_detail/_skillPanelRoot0/_skillRemovePanelPrefab(Clone)");
			_game.TapWhenShown("/TrainingSkillRemoveScene/_decideButton");
			// Tapping buttonPrefab01 sends the remove request; the success title is checked only
			// once the server log shows it.
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/player/skill/remove  {\"player_id\":10,\"player_skill_id\":6001"));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: training_skill_remove_success_title"));
		}

		/// <summary>
		/// Items plus a one-digit index gives a full row name; for example, Items + "0" ends in
		/// TrainingRoomItemListItem00000000, the first row.
		/// </summary>
		const string Items = "/TrainingRoomItemSelectScene/_itemList/itemContainerTable/TrainingRoomItemListItem0000000";

		/// <summary>From the member's login to Town's training room.</summary>
		void OpenTrainingRoom(Action<string> edit = null)
		{
			// edit is passed on to Launch unchanged; the shortage test uses it to lower the coin
			// count.
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_extensionButton");
			_game.TapWhenShown("/TrainingTopScene/_extensionButton");
		}

		/// <summary>The convert menu with the trained bat chosen (it comes first; the wooden bat, not trained to its maximum, is greyed).</summary>
		void ChooseTheTrainedBatToConvert()
		{
			// Must run after OpenTrainingRoom, since it starts from the room's top screen. It
			// stops before any dialog so each caller decides what comes next.
			_game.TapWhenShown("/TrainingRoomTopScene/_changeExtensionButton");
			_game.TapWhenShown("/TrainingRoomTopScene/_changeController/_noSelectItem");
			_game.TapWhenShown(Items + "0");
			// Checking the confirm line before deciding makes a missed selection fail here rather
			// than at the server log.
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: training_room_chara_serif_change_confirm"));
			_game.TapWhenShown("/TrainingRoomTopScene/_changeController/_decideButton");
		}

		[Fact]
		public void MemberConvertsTheTrainedBatIntoAnExtension()
		{
			OpenTrainingRoom();
			ChooseTheTrainedBatToConvert();
			// Confirming the dialog sends the convert request for user item 161, the trained bat
			// chosen above.
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/extension/convert  {\"user_game_item_id\":161,"));
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/ChangeExtensionAnimationScene/_changeExtensionAnimation/_okButton");
			// Back in the room's convert menu, with nothing chosen.
			Assert.True(_game.ScreenShows("label /TrainingRoomTopScene/_changeController/_extensionName: ---"));
			// The member's data holds 1000 coins (the value the shortage test replaces), so 800
			// left means the conversion took 200.
			Assert.True(_game.ScreenShows("number /TrainingRoomTopScene/_changeController/_userCoinNumber: 800"));
		}

		[Fact]
		public void ConvertingWithFewerCoinsThanItCostsOpensTheShortageWindow()
		{
			// The trained bat costs 200 coins to convert.
			OpenTrainingRoom(data => {
				string userinfo = Path.Combine(data, "member", "userinfo.json");
				// 100 coins is below the 200 the conversion costs, so the decide tap opens the
				// shortage window instead of a confirm dialog.
				File.WriteAllText(userinfo, File.ReadAllText(userinfo).Replace("\"coin\": 1000,", "\"coin\": 100,"));
			});
			ChooseTheTrainedBatToConvert();
			Assert.True(_game.ScreenShows("label /CoinGoldShortageWindow/_dialog/titleLabel: purchase_fail_shortage_dialog_title"));
			// No convert request may appear in the log, so the shortage is caught before anything
			// reaches the server.
			Assert.DoesNotContain("extension/convert", _game.ServerLog.ToString());
		}

		[Fact]
		public void MemberAttachesTheExtensionToTheWoodenBat()
		{
			OpenTrainingRoom();
			_game.TapWhenShown("/TrainingRoomTopScene/_submitExtensionButton");
			_game.TapWhenShown("/TrainingRoomTopScene/_submitController/_selectItemRoot");
			_game.TapWhenShown(Items + "0");
			// The first row in the attach list is the wooden bat; its equip dialog's other-action
			// button leads on to choosing the extension.
			Assert.True(_game.ScreenShows("label /EquipItemDialogWindow/_nameLabel: 木製球棒"));
			_game.TapWhenShown("/EquipItemDialogWindow/_anotherActionButton");
			_game.TapWhenShown("/TrainingRoomTopScene/_submitController/_extensionSelectButton");
			_game.TapWhenShown("/TrainingRoomExtensionSelectScene/_extensionList/itemContainerTable/TrainingRoomExtensionListItem00000000");
			_game.TapWhenShown("/TrainingRoomExtensionSelectScene/_decideExtensionButton");
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: training_room_chara_serif_submit_confirm"));
			_game.TapWhenShown("/TrainingRoomTopScene/_submitController/_decideButton");
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// The attach request pairs user item 104 with user extension 1, the bat and the first
			// extension row chosen above.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/extension/attach  {\"user_game_item_id\":104,\"user_extension_id\":1,"));
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/SubmitExtensionAnimationScene/_submitExtensionAnimation/_okButton");
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: training_room_chara_serif_submit_item_select"));
			// From 1000 coins, 900 left means attaching took 100.
			Assert.True(_game.ScreenShows("number /TrainingRoomTopScene/_submitController/_userCoinNumber: 900"));
		}
	}

	/// <summary>The ability-up screens' background.</summary>
	[Collection("engine")]
	public class AbilityUpTests
	{
		/// <summary>
		/// Starts the engine for each test instance; being in the engine collection keeps this
		/// class from running in parallel with the others there.
		/// </summary>
		public AbilityUpTests()
		{
			TestEngine.Start();
		}

		[Fact]
		public void TheDoubleBackgroundShowsStraightAndRadiationSideBySide()
		{
			var bg = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("AbilityUpBgController")).GetComponent<AbilityUpBgController>();
			// The engine is stepped once after instantiating and once after switching, so both the
			// prefab and the switch have run a frame before anything is read.
			EngineHost.Step();

			bg.Switch(AbilityUpBgController.BgType.Double);
			EngineHost.Step();

			var straight = bg.transform.Find("_bgStraight");
			var radiation = bg.transform.Find("_bgRadiation");
			Assert.True(straight.gameObject.activeSelf && radiation.gameObject.activeSelf);
			// In the double layout the two halves sit apart on x, straight at -426 and radiation
			// at 156, both at y 0.
			Assert.Equal(new Vector3(-426, 0, 0), straight.localPosition);
			Assert.Equal(new Vector3(156, 0, 0), radiation.localPosition);
		}
	}
}
