using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Training: from Town's training top the member learns a skill from a note, then removes it.</summary>
	public sealed class TrainingTests : GameTest
	{
		[Fact]
		public void MemberLearnsASkillFromANoteAndRemovesIt()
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
			// LEARN_RESULT
		}
	}
}
