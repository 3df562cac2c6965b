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
		/// <summary>The collection top asks the server nothing; its line comes from the speech bar, its parent scene; back in Town, the game top speaks through the same bar.</summary>
		[Fact]
		public void TownsScreensSpeakThroughTheCharactersSpeechBar()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton");
			_game.TapWhenShown("/CommonScene/_townTab");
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
	}
}
