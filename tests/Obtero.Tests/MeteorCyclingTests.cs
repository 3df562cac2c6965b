using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Mini-games: the meteor and cycling rows of the special practice list.</summary>
	public sealed class MeteorCyclingTests : GameTest
	{
		const string Rows = "/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem";
		const string MeteorRow = "00000005";
		const string CyclingRow = "00000007";
		const string ShotButton = "/MeteorScene/_meteorController/_shotButton";

		/// <summary>From the member's login to the special practice list, then its row.</summary>
		static void OpenRow(GameSession game, string row, Action<string> edit = null)
		{
			game.Launch(member: true, edit);
			game.LogIn();
			game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			game.TapWhenShown("/CommonScene/_practiceTab");
			game.TapWhenShown("/PracticeListScene/OnSpecialPracticeButtonClick");
			game.TapWhenShown(Rows + row);
		}

		/// <summary>Two plays: a tap fires one shot that breaks nothing (meteor/update_info with one ball and no bricks); the
		/// button held two seconds fires on and breaks the meteors, and meteor/collect carries each with its points, whose BP
		/// then shows.</summary>
		[Fact]
		public void MeteorsBrokenWhileTheButtonIsHeldAreCollectedWithTheirPoints()
		{
			OpenRow(_game, MeteorRow);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/meteor/enter  {\"event_id\":2901,\"player_id\":10", 300));
			_game.TapWhenShown("/MeteorHelpWindow/OnTapCloseButton");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			Assert.True(_game.ScreenShows("number /MeteorScene/_meteorController/_uiController/_ballCountUI/_numberImage: 30"));
			_game.TapWhenShown(ShotButton);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"total_consumed_ball\":1,\"user_event_fever_expire_at\":null,\"clear_bonus\":0,\"chance_count\":0,\"destroyed_meteor_bricks\":[]"));
			_game.Send("press " + ShotButton + " 320 700");
			_game.Send("frames 60");
			_game.Send("release " + ShotButton);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/meteor/collect  {\"meteor_result\":{\"ability_type\":6,"));
			string sent = _game.ServerLog.ToString();
			sent = sent.Substring(sent.IndexOf("POST /api/meteor/collect"));
			Assert.Contains(",\"fever\":0,\"friend\":0,\"point\":100}", sent.Substring(0, sent.IndexOf('\n')));
			Assert.True(_game.ScreenShows("label /MeteorScene/_meteorController/_uiController/_bp/_number: 300"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>Holds the shot button a second at a time until the server log shows the request.</summary>
		static void HoldUntil(GameSession game, string request)
		{
			for (int i = 0; i < 20 && !GameSession.WaitFor(game.ServerLog, request, 1); i++)
			{
				game.Send("press " + ShotButton + " 320 700");
				game.Send("frames 30");
				game.Send("release " + ShotButton);
				GameSession.WaitFor(game.ServerLog, request, 30);
			}
			Assert.True(GameSession.WaitFor(game.ServerLog, request));
		}

		/// <summary>From the meteor row to the boss: a first shot (meteor/update_info queues the trigger meteor), held shots until
		/// meteor/boss/lot draws the boss, and past its board.</summary>
		static void OpenBoss(GameSession game, Action<string> edit = null)
		{
			OpenRow(game, MeteorRow, edit);
			game.TapWhenShown("/MeteorHelpWindow/OnTapCloseButton");
			game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			game.TapWhenShown(ShotButton);
			Assert.True(GameSession.WaitFor(game.ServerLog, "POST /api/meteor/update_info"));
			HoldUntil(game, "POST /api/meteor/boss/lot  {");
			game.TapWhenShown("/MeteorHelpWindow/OnTapCloseButton", 120);
		}

		/// <summary>The trigger meteor (mk 106, which meteor/update_info queues after the first shot) broken draws the boss
		/// (meteor/boss/lot); past its board the boss starts (meteor/boss/start) with its life gauge, and shots at it until its
		/// 3000 life is gone send meteor/boss/complete with none left and a 100 BP drop for each 1000 of damage; the gauge goes, and
		/// the game idles again: back returns to the practice list.</summary>
		[Fact]
		public void TheTriggerMeteorBringsTheBossWhoseBreakIsCompleted()
		{
			const string BossName = "label /MeteorScene/_meteorController/_uiController/_bossHitPoint/_nameLabel: 大魔岩";
			OpenBoss(_game);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/meteor/boss/start  {\"event_id\":2901,\"meteor_token\":\"meteor-boss-token-2901\""));
			Assert.True(_game.ScreenShows(BossName));
			HoldUntil(_game, "POST /api/meteor/boss/complete  {");
			string sent = _game.ServerLog.ToString();
			sent = sent.Substring(sent.IndexOf("POST /api/meteor/boss/complete"));
			sent = sent.Substring(0, sent.IndexOf('\n'));
			Assert.True(sent.Contains("\"destroyed_meteor_bricks\":[{\"mk\":1,\"fever\":0,\"friend\":0,\"point\":100},{\"mk\":2,\"fever\":0,\"friend\":0,\"point\":100},{\"mk\":3,\"fever\":0,\"friend\":0,\"point\":100}]") && sent.Contains("\"remain_life\":0,"), sent);
			_game.Send("frames 300");
			Assert.True(Enumerable.Range(0, 30).Any(i => !_game.ScreenShows(BossName, 1)));
			_game.Send("back");
			Assert.True(_game.ScreenShows("tap " + Rows + MeteorRow));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>A boss whose time has run out (expired_at in the past) escapes once it starts: meteor/boss/complete goes out
		/// with its 3000 life left, and the game idles again: a shot after it goes out (one more ball consumed).</summary>
		[Fact]
		public void AnExpiredBossEscapesAndTheGameGoesOn()
		{
			OpenBoss(_game, Replace("meteor/boss/lot.json", "\"expired_at\": \"2099-01-01 00:00:00\"", "\"expired_at\": \"2017-01-09 00:00:00\""));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"meteor_token\":\"meteor-boss-token-2901\",\"remain_life\":3000,"));
			var consumed = System.Text.RegularExpressions.Regex.Match(_game.ServerLog.ToString(), "boss/complete  \\{\"meteor_result\":\\{[^}]*\"total_consumed_ball\":(\\d+),");
			_game.Send("frames 300");
			_game.TapWhenShown(ShotButton);
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"total_consumed_ball\":" + (int.Parse(consumed.Groups[1].Value) + 1) + ","));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		/// <summary>The boss broken by the others (meteor/boss/update_info brings it with no life left) is completed; the server
		/// fails the completion with an error the player closes, and the completion goes out again once it is closed.</summary>
		[Fact]
		public void ABossCompletionTheServerFailedIsSentAgain()
		{
			const string Complete = "POST /api/meteor/boss/complete  {";
			OpenBoss(_game, data =>
			{
				Replace("meteor/boss/update_info.json", "\"remain_life\": 3000,", "\"remain_life\": 0,")(data);
				File.WriteAllText(Path.Combine(data, "meteor/boss/complete.json"), "{");
				Replace("client_data.json", "\"ClientCantParseResponse\",\n\t\t\t\"action_type\": 1,", "\"ClientCantParseResponse\",\n\t\t\t\"action_type\": 3,")(data);
			});
			Assert.True(GameSession.WaitFor(_game.ServerLog, Complete, 600));
			_game.TapWhenShown("/SystemMessageManager(Clone)/dialog/buttonContainerTable/buttonPrefab00");
			// The server's log grows on another thread: read it under its lock, as GameSession.WaitFor does.
			Func<int> sent = () => { lock (_game.ServerLog) return _game.ServerLog.ToString().Split(Complete).Length - 1; };
			for (int i = 0; i < 30 && sent() < 2; i++)
			{
				System.Threading.Thread.Sleep(1000);
			}
			Assert.Equal(2, sent());
		}

		/// <summary>From the cycling row to its stage's waiting screen (cycling/enter), past the help and the ability choice.</summary>
		static void OpenCycling(GameSession game, Action<string> edit = null)
		{
			OpenRow(game, CyclingRow, edit);
			game.TapWhenShown("/PracticeListScene/_practiceStageList/itemContainerTable/PracticeListStageItem00000000");
			Assert.True(GameSession.WaitFor(game.ServerLog, "POST /api/cycling/enter  {\"event_id\":2951,\"practice_id\":4,\"player_id\":10", 300));
			game.TapWhenShown("/CyclingHelpWindow/OnTapCloseButton");
			game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
		}

		/// <summary>The start prepares and starts the ride with the chosen ability; the rider runs the course to the goal,
		/// jumping on a tap of the jump button every half second where jumping, and cycling/complete carries the point of the
		/// hearts touched; the result speaks. Returns that point.</summary>
		static int Ride(GameSession game, bool jumping)
		{
			OpenCycling(game);
			game.TapWhenShown("/CyclingUIScene/OnStartButtonClick");
			Assert.True(GameSession.WaitFor(game.ServerLog, "POST /api/cycling/prepare_start  {\"event_id\":2951,\"practice_id\":4,\"ability_type\":6,\"cutie_id\":201,\"is_use_amulet\":false"));
			Assert.True(GameSession.WaitFor(game.ServerLog, "POST /api/cycling/start  {\"event_id\":2951,\"token\":\"cycling-token-2951\""));
			for (int i = 0; jumping && i < 30; i++)
			{
				game.Send("tap /CyclingUIScene/OnJumpButtonClick");
				game.Send("frames 15");
			}
			Assert.True(GameSession.WaitFor(game.ServerLog, "POST /api/cycling/complete", 1200));
			Assert.True(game.ScreenShows("label /CyclingUIScene/uIController/_resultUI/_talkController/_charaCutin/_fukidashi/serifText/label: 山田太郎，騎得真好！"));
			Assert.DoesNotContain("Exception", game.Log.ToString());
			var sent = System.Text.RegularExpressions.Regex.Match(game.ServerLog.ToString(), "cycling/complete  \\{\"event_id\":2951,\"token\":\"cycling-token-2951\",\"point\":(\\d+),\"raw_point\":\\d+,\"acquired_item_ids\":\\[\\]");
			Assert.True(sent.Success);
			return int.Parse(sent.Groups[1].Value);
		}

		/// <summary>Two rides: one without a jump touches the course's eight low hearts (a point each); one jumping touches
		/// others on the way, and cycling/complete carries another point.</summary>
		[Fact]
		public void ARideWithJumpsTouchesOtherHeartsThanOneWithout()
		{
			Assert.Equal(8, Ride(_game, jumping: false));
			using (var second = new GameSession())
			{
				Assert.NotEqual(8, Ride(second, jumping: true));
			}
		}

		/// <summary>Today's news links the ride's cutie ranking: GET event/cutie/info, the member's cutie with its rank and points.</summary>
		[Fact]
		public void TheNewsOpensTheRidesCutieRanking()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/MyPageMainScene/_newsButton");
			_game.TapWhenShown("/NewsScene/_listContainer/itemContainerTable/NewsSubjectListItem00000000");
			_game.TapWhenShown("/NewsScene/_secondaryDetail/_xmlTextPanel/body/XMLItem0005");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "GET /api/event/cutie/info event_id=2951&term_number=1"));
			Assert.True(_game.ScreenShows("label /CyclingCutieRankingTopScene/_cutieName: 小桃"));
			Assert.True(_game.ScreenShows("number /CyclingCutieRankingTopScene/_point: 120"));
		}

		/// <summary>The ride's stage wants more stamina than the member's 40: the start opens the recovery, and no ride is prepared.</summary>
		[Fact]
		public void TooLittleStaminaOpensTheRecoveryInsteadOfTheRide()
		{
			OpenCycling(_game, Replace("cycling/enter.json", "\"necessary_physical\": 10,", "\"necessary_physical\": 200,"));
			_game.TapWhenShown("/CyclingUIScene/OnStartButtonClick");
			Assert.True(_game.ScreenShows("/RecoveryPhysicalWindow/_dialog/titleLabel: recovery_physical_window_title"));
			Assert.DoesNotContain("cycling/prepare_start", _game.ServerLog.ToString());
		}

		/// <summary>The charm switched on with none owned: the start asks first (amulet_not_enough) and prepares no ride; going
		/// on switches the charm off and prepares the ride without it.</summary>
		[Fact]
		public void TheCharmWithNoneOwnedIsRefusedBeforeTheRide()
		{
			OpenCycling(_game, Replace("android/startup.json", "\"feature_switches\": {", "\"feature_switches\": { \"Enable_Amulet_Switch_Cycling\": 1,"));
			_game.TapWhenShown("/CyclingUIScene/uIController/_waitingUI/_amuleSwitcher");
			_game.TapWhenShown("/CyclingUIScene/OnStartButtonClick");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: amulet_not_enough_title"));
			Assert.DoesNotContain("cycling/prepare_start", _game.ServerLog.ToString());
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/cycling/prepare_start  {\"event_id\":2951,\"practice_id\":4,\"ability_type\":6,\"cutie_id\":201,\"is_use_amulet\":false"));
		}
	}

	[Collection("engine")]
	public sealed class MeteorResumeTests : IDisposable
	{
		public MeteorResumeTests()
		{
			TestEngine.Start();
			// Past the first tutorial, where the game saves no resume data.
			Obtero.Models.Data.MyUserData.Instance.userTutorialPhase = new Obtero.Models.Data.UserTutorialPhaseLargeData();
		}

		public void Dispose()
		{
			Obtero.Models.Data.MyUserData.Instance.userTutorialPhase = null;
		}

		/// <summary>The save of another meteor event, still on, is not resumed into the event entered, which stays the one played.</summary>
		[Fact]
		public void AnotherEventsSaveStillOnIsNotResumedIntoTheEventEntered()
		{
			MeteorLogic.Setup(2900, null);
			var other = MeteorLogic.GetState();
			other.expiredAt = new DateTime(2099, 12, 31);
			other.SaveResumeInitialData();
			other.SaveResumeData();
			MeteorLogic.Clear();

			MeteorLogic.Setup(2901, null);
			Assert.False(MeteorLogic.RestoreStateFromResumeData());
			Assert.Equal(2901, MeteorLogic.GetState().eventId);
		}
	}
}
