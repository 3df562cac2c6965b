using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The cuties: a member opens the cutie top from My Page, gives a growth item and completes it, learning a speciality.</summary>
	public sealed class CutieTests : GameTest
	{
		[Fact]
		public void MemberGivesAGrowthItemAndCompletesIt()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_cutieButtonSprite");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");

			_game.TapWhenShown("/CutieTopScene/_presentButton");
			_game.TapWhenShown("/CutieTopScene/_itemListContainer/itemContainerTable/CutieItemListItem00000000");
			Assert.True(_game.ScreenShows("label /CutieTopScene/_headerLabel: cutie_present_select"));
			_game.Send("tap /CutieTopScene/_executeButtonSprite");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cutie/growth_item/consume  {\"cutie_growth_item_id\":1,", 300));

			_game.TapWhenShown("/CutieTopScene/_completeButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cutie/growth_item/complete", 300));
			_game.TapWhenShown("/CutieGrowthCompleteDialogWindow/_closeButton");
			Assert.True(_game.ScreenShows("label /CutieTopScene/_specialitiesLearnPanel/_specialityName: 料理 Lv1"));
		}
	}
}
