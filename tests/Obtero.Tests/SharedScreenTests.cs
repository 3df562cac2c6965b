using System;
using System.IO;
using Obtero.Logic;
using Obtero.Models.Data;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>The character's speech bar that screens speak through, in the player.</summary>
	public sealed class SharedScreenTests : GameTest
	{
		/// <summary>The member logs in on the server data (edit may change its copy) and opens Town.</summary>
		void OpenTown(Action<string> edit = null)
		{
			_game.Launch(member: true, edit: edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
		}

		/// <summary>The collection top asks the server nothing; its line comes from the speech bar, its parent scene; back in Town, the game top speaks through the same bar.</summary>
		[Fact]
		public void TownsScreensSpeakThroughTheCharactersSpeechBar()
		{
			OpenTown();
			_game.TapWhenShown("/TownScene/_collectionButton");
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: collection_top_serif_"));
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_name: 教練"));
			_game.Send("back");

			// The game top's line is the member's cutie's, from the lines userinfo carries.
			_game.TapWhenShown("/TownScene/_gameButton");
			string line = GameSession.Data("member/userinfo.json")["cutie_serifs"][0]["serif"].ToString();
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: " + line));
			Assert.DoesNotContain("Exception:", _game.Output.ToString());
		}

		/// <summary>A member of a farm league asks for a transfer: the school guide opens the farm choice, which speaks through the farm scene's bar.</summary>
		[Fact]
		public void AFarmLeagueMembersTransferSpeaksThroughTheFarmScenesBar()
		{
			OpenTown(Replace("member/userinfo.json", "\"farm_league_id\": null", "\"farm_league_id\": 1"));
			_game.TapWhenShown("/TownScene/_schoolButton");
			_game.TapWhenShown("/SchoolScene/_schoolGuideButton");
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			_game.TapWhenShown("/SchoolGuideScene/_grid/OnTapTeamTransfer");
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: team_normal_or_farm_select_serif"));
			Assert.DoesNotContain("Exception:", _game.Log.ToString());
		}

		/// <summary>With the revived weather switched off, the game top's schedule button opens the older schedule, which speaks the member's cutie's line.</summary>
		[Fact]
		public void TheOlderScheduleSpeaksTheCutiesLineWhenTheWeatherIsSwitchedOff()
		{
			OpenTown(Replace("android/startup.json", "\"Enable_Revive_Weather\": 1", "\"Enable_Revive_Weather\": 0"));
			_game.TapWhenShown("/TownScene/_gameButton");
			_game.TapWhenShown("/CommonScene/_footer/_table/1.Button");
			Assert.True(_game.ScreenShows("label /LegacyGameScheduleScene/_normalScheduleUI/_finalsNameLabel: game_schedule_finals_name"));
			string line = GameSession.Data("member/userinfo.json")["cutie_serifs"][0]["serif"].ToString();
			Assert.True(_game.ScreenShows("label /CharacterSerifScene/_character/_text: " + line, 5));
			Assert.DoesNotContain("Exception:", _game.Log.ToString());
		}
	}

	/// <summary>The screens others open: an explanation board and a talk, through the game's own code.</summary>
	[Collection("engine")]
	public class SharedScreenRuleTests
	{
		public SharedScreenRuleTests()
		{
			TestEngine.Start();
			bool loaded = false;
			ApplicationLogic.Instance.PrepareBootstrap(File.ReadAllText(Path.Combine(TestEngine.RepoRoot, "002_Obtero", "StreamingAssets", "master_data_json.txt")), () => loaded = true, s => { });
			Assert.True(TestEngine.StepUntil(() => loaded));
		}

		static bool Shows(string path, string text)
		{
			return TestEngine.StepUntil(() => { var go = GameObject.Find(path); return go != null && go.activeInHierarchy && go.GetComponent<UILabel>().text == text; });
		}

		static void TapWhenShown(string path)
		{
			Assert.True(TestEngine.StepUntil(() => { var go = GameObject.Find(path); return go != null && go.activeInHierarchy; }));
			EngineHost.Tap(GameObject.Find(path));
		}

		[Fact]
		public void ABoardPagesThroughItsLinesOnTapsAndClosesForTheScreenUnderIt()
		{
			bool closed = false;
			ExplanationBoardScene.Open(new ExplanationBoardScene.SceneParam(TutorialManager.Explanation.Friend, () => closed = true));
			Assert.True(Shows("/ExplanationBoardScene/_character/_text", "explanation_board_friend_0"));
			for (int page = 1; page <= 2; page++)
			{
				TapWhenShown("/ExplanationBoardScene/_buttonRoot");
				Assert.True(Shows("/ExplanationBoardScene/_character/_text", "explanation_board_friend_" + page));
			}
			Assert.False(closed);
			TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(TestEngine.StepUntil(() => closed));
			Assert.True(TutorialManager.Instance.HasReadExplanation(TutorialManager.Explanation.Friend));
		}

		[Fact]
		public void ABoardWithoutACharacterShowsItsTapHintAndClosesOnTheFirstTap()
		{
			bool closed = false;
			ExplanationBoardScene.Open(new ExplanationBoardScene.SceneParam(TutorialManager.Explanation.FishingBoss, () => closed = true));
			Assert.True(TestEngine.StepUntil(() => { var go = GameObject.Find("/ExplanationBoardScene/_nextText/UISprite"); return go != null && go.GetComponent<UISprite>().spriteName == "btn_txt_touch_fishing_boss"; }));
			TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(TestEngine.StepUntil(() => closed));
		}

		[Fact]
		public void ATalkPlaysItsLinesOnTapsAndThenItsCallerGoesOn()
		{
			bool completed = false;
			TalkScene.Open(StoryData.CreateStory(new[] { "one", "two" }, 101, Const.CharacterType.Npc), () => completed = true, TalkBase.CompleteType.Tap);
			Assert.True(Shows("/TalkScene/_talk/left/_fukidashi/serifText/label", "one"));
			Assert.True(Shows("/TalkScene/_talk/left/_fukidashi/nameLabel", "教練"));
			TapWhenShown("/TalkScene/_talk");
			Assert.True(Shows("/TalkScene/_talk/left/_fukidashi/serifText/label", "two"));
			Assert.False(completed);
			TapWhenShown("/TalkScene/_talk");
			Assert.True(TestEngine.StepUntil(() => completed));
		}

		/// <summary>Opened with the defaults, as the practice list opens its unlock story, the last line ends the talk by itself and it closes.</summary>
		[Fact]
		public void ATalkOpenedWithTheDefaultsEndsAfterItsLastLine()
		{
			bool completed = false;
			TalkScene.Open(StoryData.CreateStory(new[] { "one", "two" }, 101, Const.CharacterType.Npc), () => completed = true);
			Assert.True(Shows("/TalkScene/_talk/left/_fukidashi/serifText/label", "one"));
			TapWhenShown("/TalkScene/_talk");
			Assert.True(Shows("/TalkScene/_talk/left/_fukidashi/serifText/label", "two"));
			Assert.True(TestEngine.StepUntil(() => completed));
			// The talk closes: its scene is gone.
			Assert.True(TestEngine.StepUntil(() => GameObject.Find("/TalkScene") == null));
		}
	}
}
