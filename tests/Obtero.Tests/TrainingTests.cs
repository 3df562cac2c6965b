using System;
using System.IO;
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
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/player/skill/learn  {\"player_id\":10,\"skill_book_id\":2,\"user_skill_book_id\":5002"));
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
			Assert.True(_game.ScreenShows("label /ExplanationBoardScene/_character/_text: explanation_board_remove_skill_0"));
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(_game.ScreenShows("label /ExplanationBoardScene/_character/_text: explanation_board_remove_skill_1"));
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/TrainingSkillRemoveScene/_detail/_skillPanelRoot0/_skillRemovePanelPrefab(Clone)");
			_game.TapWhenShown("/TrainingSkillRemoveScene/_decideButton");
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/player/skill/remove  {\"player_id\":10,\"player_skill_id\":6001"));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: training_skill_remove_success_title"));
		}
	}
}
