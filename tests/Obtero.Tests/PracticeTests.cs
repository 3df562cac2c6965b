using System;
using System.IO;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Practice: the member opens the Practice tab, is refused a locked stage, picks a stage and a facility, rolls the die, stops a coin square's reel and plays the board to its result.</summary>
	public sealed class PracticeTests : GameTest
	{
		const string Stages = "/PracticeListScene/_practiceStageList/itemContainerTable/PracticeListStageItem0000000";
		/// <summary>The member's practice card: forward 7.</summary>
		const int ForwardCard = 120001;

		/// <summary>From the member's login to the first area's stage list.</summary>
		void OpenStages(Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_practiceTab");
			_game.TapWhenShown("/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000000");
		}

		/// <summary>The first stage's board started without a facility.</summary>
		void StartBoard()
		{
			_game.TapWhenShown(Stages + "0");
			_game.TapWhenShown("/PracticeFacilityScene/_nextButton");
			_game.TapWhenShown("/PracticePairTrainingSelectScene/_startButton");
		}

		/// <summary>The die tapped until the stage's one die is spent.</summary>
		void RollTheDie()
		{
			_game.TapWhenShown("/PracticeScene/practiceController/dice");
			for (int i = 0; i < 20 && !_game.ScreenShows("_remainDiceCountDisplay/_numberImage: 0", 2); i++) _game.Send("tap /PracticeScene/practiceController/dice");
		}

		/// <summary>The member's one card, a forward card of 7, picked once the die waits for its roll and used; the practice completes with it.</summary>
		void UseForwardCard()
		{
			_game.TapWhenShown("/PracticeScene/practiceController/cardButton");
			for (int i = 0; i < 20 && !_game.ScreenShows("tap /CardWindow/_buttonUse", 2); i++) _game.Send("tap /PracticeScene/practiceController/cardButton");
			Assert.True(_game.ScreenShows("label /CardWindow/_selectingCardName: 前進卡"));
			_game.TapWhenShown("/CardWindow/_buttonUse");
			_game.TapWhenShown("/CardConfirmWindow/_yesButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/practice/consume_card  {\"item_id\":" + ForwardCard + ",\"amount\":1,\"practice_token\":\"practice-token-0001\""));
			// The die throws the card's 7: the piece stops on the seventh square, the card square, whose roulette the member stops.
			Assert.True(_game.ScreenShows("label /PracticeScene/practiceController/rouletteButton/_txtName: practice_roulette_button_card"));
			_game.TapWhenShown("/PracticeScene/practiceController/rouletteButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/practice/get_card  {\"practice_token\":\"practice-token-0001\",\"item_id\":" + ForwardCard + ","));
			// The practice completes with the card it used.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"consumed_cards\":[" + ForwardCard + "]", 900));
			Assert.True(_game.ScreenShows("label /TalkScene/_talk/center/_fukidashi/serifText/label: 練習辛苦了！"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void MemberPlaysAStageWithAFacilityThroughToTheResultAndTheListAgain()
		{
			OpenStages();

			// The locked second stage tells why instead of opening.
			_game.TapWhenShown(Stages + "1");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: practice_lock_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");

			_game.TapWhenShown(Stages + "0");
			Assert.True(_game.ScreenShows("label /PracticeFacilityScene/_facilityItem0/_facilityName: 打擊練習機"));
			_game.TapWhenShown("/PracticeFacilityScene/_facilityItem0");
			_game.TapWhenShown("/PracticeFacilityScene/_nextButton");
			_game.TapWhenShown("/PracticePairTrainingSelectScene/_startButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/practice/prepare_start  {\"practice_id\":1,\"player_id\":10,\"user_facility_ids\":[11]"));
			// The board opens on the stage's squares and its die waits for the member's tap.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/practice/start  {\"practice_token\":\"practice-token-0001\""));

			// The die takes the tap once the start animation has readied it; the stage's one die is then spent.
			RollTheDie();
			// The piece runs to a coin square: its box drops, the member stops its reel and the coins it showed are won.
			_game.TapWhenShown("/PracticeScene/practiceController/rouletteButton");
			Assert.True(GameSession.WaitFor(_game.Log, "_rouletteNumber/UILabel: +"));
			string coin = System.Text.RegularExpressions.Regex.Match(_game.Log.ToString(), "_rouletteNumber/UILabel: \\+(\\d+)\n").Groups[1].Value;
			// The practice completes with its token and the coins, the result counts them up and talks.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/practice/complete  {\"practice_token\":\"practice-token-0001\",\"coin\":" + coin + ",", 900));
			Assert.True(_game.ScreenShows("number /PracticeResultScene/resultPanel/_getCoinNumber: " + coin + "\n"));
			Assert.True(_game.ScreenShows("label /TalkScene/_talk/center/_fukidashi/serifText/label: 練習辛苦了！"));
			_game.TapWhenShown("/TalkScene/_talk");
			_game.TapWhenShown("/PracticeResultScene/okButton");
			// Back on the practice list, asked for again.
			Assert.True(_game.ScreenShows("label /PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000000/_areaName: 基礎練習"));
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(_game.ServerLog.ToString(), "POST /api/practice/list ").Count);
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void TheBackKeyWhileTheResultStillCountsUpLeavesTheResultOpen()
		{
			OpenStages();
			StartBoard();
			RollTheDie();
			_game.TapWhenShown("/PracticeScene/practiceController/rouletteButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/practice/complete ", 900));
			// The result's OK button takes no tap until the coins are counted up: the back key does not leave either.
			Assert.True(_game.ScreenShows("number /PracticeResultScene/resultPanel/_getCoinNumber: 0\n"));
			_game.Send("back");
			Assert.True(_game.ScreenShows("label /TalkScene/_talk/center/_fukidashi/serifText/label: 練習辛苦了！"));
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(_game.ServerLog.ToString(), "POST /api/practice/list "));
		}

		[Fact]
		public void AGainPastTheAbilitysUpperLimitStopsTheResultsLevelAtTheLimit()
		{
			// The member's velocity, 10, may reach 12; the practice's result raises it to 15.
			OpenStages(data =>
			{
				Replace("member/userinfo.json", "\"upper_velocity\": 50,", "\"upper_velocity\": 12,")(data);
				Replace("practice/complete.json", "\"velocity\": 10,", "\"velocity\": 15,")(data);
			});
			StartBoard();
			RollTheDie();
			_game.TapWhenShown("/PracticeScene/practiceController/rouletteButton");
			Assert.True(_game.ScreenShows("label /TalkScene/_talk/center/_fukidashi/serifText/label: 練習辛苦了！", 120));
			Assert.True(_game.ScreenShows("number /PracticeResultScene/resultPanel/PracticeAbilityViewer(Clone)/_abilityNumber: 12\n"));
			Assert.False(_game.ScreenShows("/PracticeAbilityViewer(Clone)/_abilityNumber: 15\n", 5));
		}

		[Fact]
		public void AFacilitySquaresGaugeTappedInItsCutInRaisesTheFacilitysAbility()
		{
			// The stage's squares where the die can land are the batting machine's (user facility 11, fielding).
			OpenStages(Replace("practice/prepare_start.json", "{\"type\": 5, \"attrs\": {\"coins\": [10, 20, 30]}}", "{\"type\": 2, \"attrs\": {\"user_facility\": {\"id\": 11, \"user_id\": 1, \"facility_id\": 1, \"experience_point\": 0}}}"));
			_game.TapWhenShown(Stages + "0");
			_game.TapWhenShown("/PracticeFacilityScene/_facilityItem0");
			_game.TapWhenShown("/PracticeFacilityScene/_nextButton");
			_game.TapWhenShown("/PracticePairTrainingSelectScene/_startButton");
			RollTheDie();
			// The cut-in names the facility; its gauge stops on the member's tap and its points go to fielding.
			Assert.True(_game.ScreenShows("label /PracticeCutInScene/_animationManager/_ui/_icon/_facilityNameLabel: 打擊練習機"));
			_game.TapWhenShown("/PracticeCutInScene/_animationManager/_ui/_button");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"fielding_gauge\":", 900));
			Assert.Matches("\"fielding_gauge\":[1-9][0-9]*,.*\"facility_experiences\":\\[{\"experience_point\":10,\"user_facility_id\":11}\\]", _game.ServerLog.ToString());
			Assert.True(_game.ScreenShows("label /TalkScene/_talk/center/_fukidashi/serifText/label: 練習辛苦了！"));
			Assert.DoesNotContain("Exception", _game.Log.ToString());
		}

		[Fact]
		public void AForwardCardUsedFromTheCardButtonMovesThePieceOntoTheCardSquareWhoseCardIsGot()
		{
			OpenStages();
			StartBoard();
			UseForwardCard();
		}

		[Fact]
		public void AForwardCardOnTheSessionsSecondBoardMovesThePieceAndCompletesThePractice()
		{
			// A first board played with the die to its result; the run smoke's pool it leaves serves the next board's piece.
			OpenStages();
			StartBoard();
			RollTheDie();
			_game.TapWhenShown("/PracticeScene/practiceController/rouletteButton");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "\"consumed_cards\":[]", 900));
			_game.TapWhenShown("/TalkScene/_talk");
			_game.TapWhenShown("/PracticeResultScene/okButton");
			_game.TapWhenShown("/PracticeListScene/_practiceAreaList/itemContainerTable/PracticeListAreaItem00000000");
			StartBoard();
			UseForwardCard();
		}

		[Fact]
		public void TheCardButtonOfAMemberWhoseCardsAreUsedUpTellsSoInsteadOfOpeningTheCards()
		{
			OpenStages(Replace("member/userinfo.json", "\"item_id\": " + ForwardCard + ",\n\t\t\t\"having_amount\": 1,", "\"item_id\": " + ForwardCard + ",\n\t\t\t\"having_amount\": 0,"));
			StartBoard();
			// The button answers once the die waits for its roll.
			_game.TapWhenShown("/PracticeScene/practiceController/cardButton");
			for (int i = 0; i < 20 && !_game.ScreenShows("titleLabel: practice_card_empty_title", 2); i++) _game.Send("tap /PracticeScene/practiceController/cardButton");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: practice_card_empty_title"));
			Assert.DoesNotContain("practice/consume_card", _game.ServerLog.ToString());
		}

		[Fact]
		public void AFacilityDearerThanTheMembersCoinsOpensTheShortageWindow()
		{
			OpenStages();
			_game.TapWhenShown(Stages + "0");
			// The indoor ground costs 5000 coins; the member has 1000.
			_game.TapWhenShown("/PracticeFacilityScene/_facilityItem2");
			Assert.True(_game.ScreenShows("label /CoinGoldShortageWindow/_dialog/titleLabel: purchase_fail_shortage_dialog_title"));
		}

		[Fact]
		public void AStageNeedingMoreStaminaThanTheMemberHasOpensTheRecoveryInsteadOfStarting()
		{
			OpenStages(Replace("practice/list.json", "\"necessary_physical\": 10,", "\"necessary_physical\": 200,"));
			StartBoard();
			Assert.True(_game.ScreenShows("/RecoveryPhysicalWindow/_dialog/titleLabel: recovery_physical_window_title"));
			Assert.DoesNotContain("practice/prepare_start", _game.ServerLog.ToString());
		}
	}
}
