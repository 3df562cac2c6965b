using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Town's cafe: the member claims a neighbour's cleared mission and sees its reward and the neighbour's thanks.</summary>
	public sealed class MissionTests : GameTest
	{
		const string Panel = "/MissionTopScene/_missionContent";

		void OpenCafe(Action<string> edit = null)
		{
			_game.Launch(member: true, edit: edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			// A claim drops the mission from the member's progress, which the footer's first poll brings.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/footer_info", 900));
			_game.TapWhenShown("/TownScene/_cafeButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
		}

		[Fact]
		public void MemberClaimsAMissionAndSeesItsReward()
		{
			OpenCafe();
			_game.TapWhenShown("/MissionTopScene/_neighbor1");
			Assert.True(_game.ScreenShows("label " + Panel + "/_neighbor/_fukidashi/serifText/label: 收藏完成了呢！這是謝禮。"));
			_game.TapWhenShown(Panel + "/_buttonLabel");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/mission/complete  {\"mission_id\":1,"));
			Assert.True(_game.ScreenShows("label " + Panel + "/_awardItemName: 300金幣"));
			// The award takes the tap once the reply's reward is up: the neighbour's level and thanks follow.
			for (int i = 0; i < 5 && !_game.ScreenShows(Panel + "/_neighborLevel/_name", 5); i++) _game.TapWhenShown(Panel + "/_awardItem");
			Assert.True(_game.ScreenShows("label " + Panel + "/_neighbor/_fukidashi/serifText/label: 謝謝你！下次也拜託了。"));
			Assert.DoesNotContain("Exception:", _game.Log.ToString());
		}

		[Fact]
		public void AnUnreadMissionWithOnlyAOneTimeStoryTellsIt()
		{
			OpenCafe(Replace("member/mission/list.json", "\"one_time_story\": null,\n\t\t\t\"story\": { \"id\": 2,", "\"story\": null,\n\t\t\t\"one_time_story\": { \"id\": 2,"));
			_game.TapWhenShown("/MissionTopScene/_neighbor2");
			Assert.True(_game.ScreenShows("label " + Panel + "/_neighbor/_fukidashi/serifText/label: 去轉一次扭蛋吧！"));
		}

		[Fact]
		public void AMissionNotYetClearedLeadsToItsLinkInsteadOfAClaim()
		{
			OpenCafe();
			_game.TapWhenShown("/MissionTopScene/_neighbor2");
			_game.TapWhenShown(Panel + "/_buttonLabel");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/gacha/list"));
			Assert.DoesNotContain("mission/complete", _game.ServerLog.ToString());
		}
	}
}
