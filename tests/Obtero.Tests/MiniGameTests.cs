using System;
using System.IO;
using Obtero.Models.State;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Mini-games: the member opens the special practice list and plays the team's snowball fight.</summary>
	public sealed class MiniGameTests : GameTest
	{
		/// <summary>From the member's login to the snowball fight's detail (raid/team/detail).</summary>
		static void OpenSnowballFight(GameSession game, Action<string> edit = null)
		{
			game.Launch(member: true, edit);
			game.LogIn();
			game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			game.TapWhenShown("/CommonScene/_practiceTab");
			game.TapWhenShown("/PracticeListScene/OnSpecialPracticeButtonClick");
			game.TapWhenShown("/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000000");
			string raid = GameSession.Data("client_data.json")["multi_raids"][0]["name"].ToString();
			Assert.True(game.ScreenShows("label /PracticeTeamMultiRaidDetailScene/_nameLabel: " + raid));
		}

		/// <summary>From the detail, the start, the board and the game's start tap; then, throwing, a tap on the throw button every
		/// 1.2 s (refused outside the rival's windup, a miss while he still rises, 0.2 s of a window of 1.3 s or more) until the
		/// three throws are reported. Returns the damage that
		/// raid/team/complete carried.</summary>
		static int PlaySnowballFight(GameSession game, bool throwing)
		{
			OpenSnowballFight(game);
			game.TapWhenShown("/PracticeTeamMultiRaidDetailScene/_startButton");
			Assert.True(GameSession.WaitFor(game.ServerLog, "POST /api/raid/team/prepare_start  {\"event_id\":2801,\"team_multi_raid_id\":2821"));
			Assert.True(GameSession.WaitFor(game.ServerLog, "POST /api/raid/team/start  {\"event_id\":2801,\"raid_token\":\"raid-token-2821\""));
			Assert.True(game.ScreenShows("label /ExplanationBoardScene/_titleLabel: explanation_board_minigame_snowball_title"));
			game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			for (int i = 0; i < 10; i++)
			{
				game.TapWhenShown("/MiniGameUIScene/_common/_tap/_rectMessage");
				lock (game.Output) if (!game.Output.ToString().Contains("not tappable now")) break;
			}
			for (int i = 0; throwing && i < 100; i++)
			{
				game.Send("tap /MiniGameUIScene/_common/_tap/_buttonMessage");
				if (GameSession.WaitFor(game.ServerLog, "POST /api/raid/team/complete", 12)) break;
			}
			Assert.True(GameSession.WaitFor(game.ServerLog, "POST /api/raid/team/complete", 1200));
			// The raid's result panel follows the request.
			Assert.True(game.ScreenShows("/MiniGameUIScene/_common/_result/MiniGameRaidResult(Clone)/"));
			var sent = System.Text.RegularExpressions.Regex.Match(game.ServerLog.ToString(), "raid/team/complete  \\{\"event_id\":2801,\"raid_token\":\"raid-token-2821\",\"damage\":(\\d+),\"success_count\":0");
			Assert.True(sent.Success);
			return int.Parse(sent.Groups[1].Value);
		}

		/// <summary>Two plays: one lets the three throws pass, so each scores the miss (half the raid's first damage, and half
		/// of that again at the miss's rate of 0.5, rounded up); one throws in the rival's windup, so its throws score Good or
		/// better and raid/team/complete carries more.</summary>
		[Fact]
		public void ThrowsInTheRivalsWindupScoreMoreThanThrowsLetPass()
		{
			int miss = (int)GameSession.Data("client_data.json")["multi_raids"][0]["damages"][0] / 2;
			Assert.Equal(3 * (int)Math.Ceiling(miss * 1.5), PlaySnowballFight(_game, throwing: false));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
			using (var second = new GameSession())
			{
				Assert.True(PlaySnowballFight(second, throwing: true) > 3 * (int)Math.Ceiling(miss * 1.5));
			}
		}

		[Fact]
		public void TooLittleStaminaOpensTheRecoveryInsteadOfTheSnowballFight()
		{
			OpenSnowballFight(_game, data => {
				string clientData = Path.Combine(data, "client_data.json");
				File.WriteAllText(clientData, File.ReadAllText(clientData).Replace("\"necessary_physical\": 10,\n\t\t\t\"parameters\"", "\"necessary_physical\": 200,\n\t\t\t\"parameters\""));
			});
			_game.TapWhenShown("/PracticeTeamMultiRaidDetailScene/_startButton");
			Assert.True(_game.ScreenShows("/RecoveryPhysicalWindow/_dialog/titleLabel: recovery_physical_window_title"));
			Assert.DoesNotContain("raid/team/prepare_start", _game.ServerLog.ToString());
		}
	}

	/// <summary>Mini-games: the duel stage's UI and the rivals' HP gauge, on the engine stand-in.</summary>
	[Collection("engine")]
	public class MiniGameUiTests
	{
		public MiniGameUiTests()
		{
			TestEngine.Start();
		}

		/// <summary>The duel stage's UI shown again calls back once its header has slid in.</summary>
		[Fact]
		public void TheDuelStageUiShownAgainCallsBackOnceSlidIn()
		{
			DuelState state = DuelLogic.GetState();
			state.eventId = 2771;
			state.nextGameData = new Obtero.Models.Data.DuelGameMinimumData();
			state.npcTeamData = new Obtero.Models.Data.DuelGameNpcTeamData();
			var ui = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DuelUIController")).GetComponent<DuelUIController>();
			EngineHost.Step();
			ui.Setup(UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DuelController")).GetComponent<DuelController>());
			bool shown = false;
			ui.Show(() => shown = true);
			Assert.True(TestEngine.StepUntil(() => shown));
		}

		/// <summary>A bonus time shown at setup that expires while the stage is idle is ended by the next poll, once.</summary>
		[Fact]
		public void TheDuelStageHidesABonusTimeThatEndedWhileIdle()
		{
			MiniGameHelper.SetMinigameStateType(typeof(DuelState));
			DuelState state = DuelLogic.GetState();
			state.eventId = 2771;
			state.nextGameData = new Obtero.Models.Data.DuelGameMinimumData();
			state.npcTeamData = new Obtero.Models.Data.DuelGameNpcTeamData();
			state.bonusTimePoint = new Obtero.Models.Data.TeamEventFeverPointDetailData { point = 100, maxPoint = 100, expiredAt = Beltelio.Util.DateTimeUtil.Now.AddHours(1) };
			TestEngine.LoadServerMasterData();
			state.batterRival = new Obtero.Models.Data.UserRivalData { eventId = 2771, rivalId = 2771, rivalLevelId = 2771, remainLife = 300 };
			state.pitcherRival = new Obtero.Models.Data.UserRivalData { eventId = 2771, rivalId = 2772, rivalLevelId = 2772, remainLife = 300 };
			state.bonusBatterRival = new Obtero.Models.Data.UserRivalData { eventId = 2771, rivalId = 2773, rivalLevelId = 2771, remainLife = 300 };
			PoolingManager.Instance.CheckAndAddPoolingObject(Resources.Load<DuelRivalAvatar>("DuelRivalAvatar"), 3);
			PoolingManager.Instance.CheckAndAddPoolingObject(Resources.Load<NpcAvatarAnimation>("NpcAvatarAnimation"), 3);
			var controller = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("DuelController")).GetComponent<DuelController>();
			EngineHost.Step();
			// DuelController.Setup's own first steps; its player avatar would need a whole player.
			typeof(DuelController).GetField("_state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(controller, state);
			controller.rivalController.Setup();
			controller.uiController.Setup(controller);
			Assert.True(state.isShowingBonusFever);
			state.bonusTimePoint.expiredAt = Beltelio.Util.DateTimeUtil.Now.AddHours(-1);
			state.gameState = EventStageState.GameState.None;
			controller.uiController.RepeatCheck();
			Assert.False(state.isShowingBonusFever);
			// BonusTimeEnd leaves the idle state as it starts, so the next poll does not end it again.
			Assert.Equal(EventStageState.GameState.Animating, state.gameState);
		}

		/// <summary>A rival's HP on the gauge's last bar falling to a fifth shows the alert colour and the alert face.</summary>
		[Fact]
		public void ARivalLowOnTheLastBarShowsTheAlert()
		{
			MiniGameHelper.SetMinigameStateType(typeof(DuelState));
			DuelLogic.GetState();
			var gauge = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MiniGameHitPointMultiLayerGauge")).GetComponent<MiniGameHitPointMultiLayerGauge>();
			EngineHost.Step();
			gauge.Setup(20, 100, 100, 1);
			Assert.Equal("icon_5", gauge.transform.Find("_iconSprite").GetComponent<UISprite>().spriteName);
			Assert.Equal(Beltelio.Util.ColorUtil.HexToColor("ee0000"), gauge.transform.Find("_hpForeground").GetComponent<UISprite>().color);
		}
	}
}
