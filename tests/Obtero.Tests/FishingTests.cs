using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Fishing: the member opens the team's fishing from the special practice list and enters the fishing ground.</summary>
	public sealed class FishingTests : GameTest
	{
		/// <summary>From the member's login to the fishing detail (practice/list's fishing_practice).</summary>
		void OpenFishing(Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_practiceTab");
			_game.TapWhenShown("/PracticeListScene/OnSpecialPracticeButtonClick");
			_game.TapWhenShown("/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000001");
			Assert.True(_game.ScreenShows("label /PracticeTeamFishingDetailScene/_areaName: practice_list_team_fishing_detail"));
		}

		/// <summary>From the fishing detail to the cast: the board, the ability (the second, control), the bait window closed, the fishing button.</summary>
		void Cast()
		{
			_game.TapWhenShown("/PracticeTeamFishingDetailScene/_startButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/enter  {\"event_id\":2851"));

			// Past the board the member picks the ability to train (the second, control), closes the bait window and casts.
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/AbilitySelectWindow/_abilityItem1");
			_game.TapWhenShown("/GameItemSelectWindow/_closeButtonText");
			_game.TapWhenShown("/FishingScene/fishingController/footer/fishingButton/_slideInOut/_buttonCollider");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/prepare_start  {\"event_id\":2851,\"player_id\":10,\"ability_type\":6"));
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/start  {\"user_fishing_id\":2855"));
		}

		/// <summary>A cast whose chance time the member taps (a tap every quarter second; before the chance time the button has
		/// nothing to call back): fishing/challenge says the button was tapped, and the result window shows the chance's fish.</summary>
		[Fact]
		public void TappingInTheChanceTimeChallengesTapped()
		{
			OpenFishing();
			Cast();
			for (int i = 0; i < 200; i++)
			{
				_game.Send("tap /FishingScene/fishingController/_chanceTimeButton/_slideInOut/_buttonCollider");
				if (GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/challenge", 2)) break;
			}
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/challenge  {\"user_fishing_id\":2855,\"is_tap_decide_button\":1", 600));
			// The result shows the chance's fish (prepare_start's challenge_user_fishing).
			string fish = ((Newtonsoft.Json.Linq.JArray)GameSession.Data("client_data.json")["fishes"]).First(f => (int)f["id"] == 2854)["name"].ToString();
			Assert.True(_game.ScreenShows("label /FishingResultWindow/_fishName: " + fish));
			// Once its animations end, the window's tap closes it, back to the fishing ground.
			_game.TapWhenShown("/FishingResultWindow/_tapToResetButton");
			_game.Send("frames 120");
			Assert.False(_game.ScreenShows("label /FishingResultWindow/_fishName", 5));
		}

		/// <summary>A cast with no tap in the catch's chance time: fishing/challenge says the button was not tapped.</summary>
		[Fact]
		public void ACastWithNoChanceTimeTapIsChallengedUntapped()
		{
			OpenFishing();
			Cast();
			_game.Send("frames 400");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/fishing/challenge  {\"user_fishing_id\":2855,\"is_tap_decide_button\":0", 600));
		}

		/// <summary>A catch that finds the boss (fishing/challenge carries the raid): the member closes the result and the boss board,
		/// casts at the boss and taps the die for each of its three attacks; raid/fishing/complete carries the damage the dice's
		/// dots dealt (prepare_start's dice 3, 5, 6 on the raid's damages), and the reply that the boss is beaten shows its result.</summary>
		[Fact]
		public void TheBeatenFishingBossShowsItsDestroyedResult()
		{
			OpenFishing(data => {
				JObject challenge = JObject.Parse(File.ReadAllText(Path.Combine(data, "fishing", "challenge.json")));
				challenge["fishing_result"]["user_fishing_raid"] = GameSession.Data("raid/fishing/prepare_start.json")["user_fishing_raid"];
				File.WriteAllText(Path.Combine(data, "fishing", "challenge.json"), challenge.ToString());
				JObject complete = JObject.Parse(File.ReadAllText(Path.Combine(data, "raid", "fishing", "complete.json")));
				complete["user_fishing_raid"]["raid_status"] = 2;
				complete["destroyed_bonus_point"] = 100;
				File.WriteAllText(Path.Combine(data, "raid", "fishing", "complete.json"), complete.ToString());
			});
			Cast();
			_game.Send("frames 400");
			_game.TapWhenShown("/FishingResultWindow/_tapToResetButton", 120);
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/FishingScene/fishingController/footer/fishingButton/_slideInOut/_buttonCollider");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/fishing/start  {\"event_id\":2851,\"raid_token\":\"fishing-raid-token-0001\""));
			JArray damages = (JArray)GameSession.Data("client_data.json")["fishing_raids"][0]["damages"];
			int damage = 0;
			foreach (int dots in GameSession.Data("raid/fishing/prepare_start.json")["dices"])
			{
				_game.TapWhenShown("/FishingScene/fishingController/fishingDice/_dice");
				_game.Send("frames 150");
				damage += (int)damages[dots - 1];
			}
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/raid/fishing/complete  {\"event_id\":2851,\"raid_token\":\"fishing-raid-token-0001\",\"damage\":" + damage + ",", 600));
			Assert.True(_game.ScreenShows("number /FishingResultBossDestroyedScene/_bossSizeAnimation/_bossKillBonusForEffect: 100"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}
	}

	/// <summary>Fishing records, through the game's own code on the engine stand-in with the server's client data.</summary>
	[Collection("engine")]
	public sealed class FishingRecordTests
	{
		public FishingRecordTests()
		{
			TestEngine.Start();
			TestEngine.LoadServerMasterData();
		}

		/// <summary>A record whose fish was read, merged with another catch: its fish is the new one.</summary>
		[Fact]
		public void AMergedRecordShowsTheMergedFish()
		{
			var record = new UserFishingChallengeData { fishId = 2853 };
			Assert.Equal(2853, record.fishData.id);

			record.Merge(new UserFishingLargeData { fishId = 2854 });

			Assert.Equal(2854, record.fishData.id);
		}
	}
}
