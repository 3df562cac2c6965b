/*
 * Builds UI components in the stepped engine and checks what they display and how they behave: a
 * dialog and its button callback, an item icon's lock, the mini-game result counters, and a list
 * container's layout and item reuse. Each class starts the engine in its constructor and belongs
 * to the engine collection, so the classes run one after another. Tests step the engine, or step
 * until a condition holds, rather than waiting on real time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	[Collection("engine")]
	public class UiTests
	{
		public UiTests()
		{
			TestEngine.Start();
		}

		[Fact]
		public void DialogWindowShowsTitleBodyAndButtonAndTheButtonCallsBack()
		{
			bool clicked = false;
			DialogWindow.Open("Title", "Body text", new Button.ButtonParams("ok", () => clicked = true));

			// Waits until both the window and at least one button exist, then steps ten more
			// frames before reading the labels.
			Assert.True(TestEngine.StepUntil(() => Object.FindObjectOfType<DialogWindow>() != null && Object.FindObjectsOfType<Button>().Length > 0));
			for (int i = 0; i < 10; i++) EngineHost.Step();
			var dialog = Object.FindObjectOfType<DialogWindow>();
			var texts = dialog.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToList();
			Assert.Contains("Title", texts);
			// The body is matched by containment, since its label may hold more than the given
			// text.
			Assert.Contains(texts, t => t != null && t.Contains("Body text"));

			// The button made from the window's button prefab, not the prefab itself.
			var button = Assert.Single(dialog.GetComponentsInChildren<Button>(true), b => b.name != "buttonPrefab");
			EngineHost.Tap(button.gameObject);
			Assert.True(TestEngine.StepUntil(() => clicked));
		}

		[Fact]
		public void ALockedGameItemsLockGoesWhenTheIconShowsCoins()
		{
			TestEngine.LoadServerMasterData();
			var icon = ItemIcon.CreateItemIcon();
			icon.isDisplayLockIcon = true;
			// Game item 20002 from the loaded master data is set locked with the lock icon
			// enabled, so the lock sprite shows. Setting coin data afterwards must hide that same
			// sprite.
			icon.SetGameItemData(Obtero.Common.MasterDataManager.GetGameItem(20002), isLocked: true);
			EngineHost.Step();
			var gameItemLock = icon.lockSprite;
			Assert.True(gameItemLock.gameObject.activeSelf);

			icon.SetCoinData(100);
			EngineHost.Step();
			Assert.False(gameItemLock.gameObject.activeSelf);
		}
	}
}

namespace Obtero.Tests
{
	[Collection("engine")]
	public class MiniGameResultTests
	{
		public MiniGameResultTests()
		{
			TestEngine.Start();
		}

		/// <summary>
		/// Shared by both rank tests; steps the engine once before returning the instance.
		/// </summary>
		static MiniGameResultRank NewRank()
		{
			var rank = Object.Instantiate(Resources.Load<GameObject>("MiniGame/MiniGameResultRank")).GetComponent<MiniGameResultRank>();
			EngineHost.Step();
			return rank;
		}

		[Fact]
		public void TotalBattlePointsCountFromBeforeToAfterAndEndOnAfterPlusLaterPoints()
		{
			var total = Object.Instantiate(Resources.Load<GameObject>("MiniGame/MiniGameResultTotalBattlePoint")).GetComponent<MiniGameResultTotalBattlePoint>();
			// The prefab's digit sprite, which its data would hold.
			total.GetComponentInChildren<NumberImage>(true).numberSpritePrefab.AddComponent<UISprite>();
			EngineHost.Step();
			total.Setup(100, 250);
			Assert.Equal(100, total.currentPoint);

			total.Play();
			EngineHost.Step();
			Assert.True(total.isPlaying);
			Assert.True(TestEngine.StepUntil(() => !total.isPlaying, 120));
			Assert.Equal(250, total.currentPoint);

			total.Setup(250, 400);
			total.Play();
			// PlayComplete(30) stops the count at once and ends on the target plus the later
			// points: 400 + 30 = 430.
			total.PlayComplete(30);
			Assert.False(total.isPlaying);
			Assert.Equal(430, total.currentPoint);
		}

		[Fact]
		public void RankCountsFromTheOldPlaceToTheNewAndMarksARise()
		{
			var rank = NewRank();
			rank.Setup(12, 3, false);
			Assert.Equal("12", rank.currentRankText);

			rank.Play();
			Assert.True(TestEngine.StepUntil(() => !rank.isPlaying, 120));

			// Counting from 12 to 3 is a rise, so the rank-up mark is active when playing ends.
			Assert.Equal("3", rank.currentRankText);
			Assert.True(rank.transform.Find("_rankUpMark").gameObject.activeSelf);
		}

		[Fact]
		public void FallingOrFirstRankingDecidesTheMark()
		{
			var fall = NewRank();
			fall.Setup(3, 1200, false);
			fall.PlayComplete();
			// A fall from 3 to 1200 ends on the grouped text 1,200, with no rank-up mark.
			Assert.Equal("1,200", fall.currentRankText);
			Assert.False(fall.isRankUp);
			Assert.False(fall.transform.Find("_rankUpMark").gameObject.activeSelf);

			var first = NewRank();
			// With the last flag set, the old rank of 0 is not shown: the before label is hidden,
			// the text starts on 40, and the result counts as a rise.
			first.Setup(0, 40, true);
			Assert.Equal("40", first.currentRankText);
			Assert.False(first.transform.Find("_beforeRankLabel").gameObject.activeSelf);
			Assert.True(first.isRankUp);
		}
	}
}

namespace Obtero.Tests
{
	[Collection("engine")]
	public class ListContainerTests
	{
		public ListContainerTests()
		{
			TestEngine.Start();
		}

		[Fact]
		public void ItemsAreLaidOutInLinesAndClearedOnesAreUsedAgain()
		{
			var prefab = new GameObject("item");
			var widget = prefab.AddComponent<UIWidget>();
			widget.width = 100;
			widget.height = 40;
			var prefabItem = prefab.AddComponent<ScrollViewListContainerItem>();
			var container = new GameObject("list").AddComponent<ScrollViewListContainer>();

			// The three items come from the same prefab item; its 40-unit widget height is the
			// vertical spacing checked below.
			var items = Enumerable.Range(0, 3).Select(i => container.GetListItemObject(prefabItem)).ToList();
			container.Set(items);
			container.Reposition();

			var positions = items.Select(i => i.cachedGameObject.transform.localPosition).ToList();
			Assert.Equal(3, container.listItems.Count);
			Assert.All(positions, p => Assert.Equal(positions[0].x, p.x));
			Assert.Equal(40f, Mathf.Abs(positions[1].y - positions[0].y), 3);
			Assert.Equal(40f, Mathf.Abs(positions[2].y - positions[1].y), 3);

			// Clear empties listItems but keeps the objects, so the next request hands back one of
			// the three instead of a new copy.
			container.Clear();
			Assert.Empty(container.listItems);
			Assert.Contains(items, i => ReferenceEquals(i, container.GetListItemObject(prefabItem)));
		}
	}
}
