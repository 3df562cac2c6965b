using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Gacha: a member draws from a machine and sees the drawn item.</summary>
	public sealed class GachaTests : GameTest
	{
		[Fact]
		public void MemberDrawsFromTheChosenMachineAndSeesTheItem()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_gachaButton");
			_game.TapWhenShown("/GachaTopScene/_gachaGroupPageManager/_pageContentsRoot/_pageContentPrefab(Clone)/_decideButtonActiveSwitcher");
			_game.TapWhenShown("/GachaSelectScene/_machine1/GachaLotteryMachine(Clone)");
			_game.TapWhenShown("/GachaDrawConfirmWindow/_yesButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/gacha/draw", 300));
			// The second machine is the glove gacha (the stage reply lists the bat's first).
			Assert.Contains("\"gacha_id\":12", _game.ServerLog.ToString());

			// The first visit's board, then a tap on the screen skips the wheel to the result.
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/GachaDrawScene/_gachaDrawAnimation/_screen");
			int drawn = (int)GameSession.Data("gacha/draw.json")["user_game_items"][0]["game_item_id"];
			string name = GameSession.Data("client_data.json")["game_items"].First(item => (int)item["id"] == drawn)["name"].ToString();
			Assert.True(_game.ScreenShows("label /GachaResultScene/_nameLabel: " + name));
		}
	}

	[Collection("engine")]
	public class GachaThirdAnimationTests
	{
		public GachaThirdAnimationTests()
		{
			TestEngine.Start();
			TestEngine.LoadServerMasterData();
		}

		/// <summary>A short reveal whose end starts the next one, then a skip: the skip stops the next one too.</summary>
		[Fact]
		public void ASkipStopsTheShortRevealThatTheLastOnesEndStarted()
		{
			var third = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GachaThirdAnimation")).GetComponent<GachaThirdAnimation>();
			var player = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("PlayerAvatarAnimation")).GetComponent<PlayerAvatarAnimation>();
			EngineHost.Step();
			third.Prepare();
			third.Setup(player, new Obtero.Models.Data.GachaGameItemData { gameItemId = 20002 });
			int ended = 0;
			third.PlayShort(GachaThirdAnimation.ShortAnimatioinStatus.Start, () => {
				ended++;
				third.PlayShort(GachaThirdAnimation.ShortAnimatioinStatus.Between, () => ended++);
			});
			Assert.True(TestEngine.StepUntil(() => ended == 1));

			third.SkipAnimation();
			TestEngine.StepUntil(() => ended == 2, 60);
			Assert.Equal(1, ended);
		}
	}
}
