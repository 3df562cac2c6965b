/*
 * Drives the game through the member's town collection screens by tapping named screen paths, then
 * checks the requests the server log records: a wishlist add and a task exchange, plus refusals
 * for a full wishlist and for too few medals. Each fact in CollectionTests relaunches through
 * OpenCollection, which can rewrite the server's data files before launch. CollectionItemPageTests
 * skips the game flow: it starts the test engine alone, instantiates the page manager prefab and
 * steps frames itself.
 */
using System;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Town's collection: the member requests an item for the wishlist and exchanges a completed task for its reward.</summary>
	public sealed class CollectionTests : GameTest
	{
		/// <summary>
		/// The edit callback gets the server data directory before launch, so files written there
		/// shape the replies. The news dialog is given a longer wait than the later taps.
		/// </summary>
		void OpenCollection(Action<string> edit = null)
		{
			_game.Launch(member: true, edit);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_collectionButton");
		}

		[Fact]
		public void MemberRequestsAnItemAndExchangesACollection()
		{
			const string list = "/CollectionMyItemScene/_collectionView/_collectionListContainer/itemContainerTable/CollectionListItem00000000";
			OpenCollection();
			_game.TapWhenShown("/CollectionTopScene/_myCollectionButton");

			// The third card, which the member lacks, goes on the wishlist.
			_game.TapWhenShown(list + "/_itemTable/_itemCell2");
			_game.TapWhenShown("/CollectionWishlistConfirmWindow/_dialog/buttonContainerTable/buttonPrefab01");
			// The expected text is only a prefix ending in a comma, so any later parameters in the
			// body are not checked.
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/collection/wishlist/add  {\"collection_item_id\":9003,\"request_amount\":1,"));
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: collection_wishlist_success_title"));
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab00");

			// The member holds two of the three cards: the first task (two kinds) is exchanged.
			_game.TapWhenShown(list + "/detailButton");
			_game.TapWhenShown("/CollectionMyItemScene/_detailView/_taskListContainer/itemContainerTable/CollectionTaskListItem00000000");
			_game.TapWhenShown("/ItemDialogWindow/_anotherActionButton");
			_game.TapWhenShown("/DialogWindow/_dialog/buttonContainerTable/buttonPrefab01");
			Assert.True(GameSession.WaitFor(_game.ServerLog, "POST /api/collection/complete  {\"collection_task_id\":1,"));
			_game.TapWhenShown("/ExplanationBoardScene/_buttonRoot");
			Assert.True(_game.ScreenShows("label /CollectionExchangeAnimationScene/_itemDescription: collection_exchange_result_sunfix"));
			Assert.DoesNotContain("Exception:", _game.Output.ToString());
		}

		[Fact]
		public void AFourthWishlistEntryIsRefused()
		{
			// The member has three entries on the wishlist already.
			const string entry = "{ \"id\": {0}, \"user_id\": 1, \"item_id\": {1}, \"request_amount\": 1, \"rest_amount\": 1, \"is_deleted\": 0, \"expired_at\": \"2030-12-31 23:59:59\", \"created_at\": \"2017-01-01 00:00:00\", \"updated_at\": \"2017-01-01 00:00:00\" }";
			// The placeholders are filled with Replace, not string.Format, because Format would
			// reject the JSON's literal braces.
			string wishlists = "{ \"user_collection_wishlists\": [ " + entry.Replace("{0}", "1").Replace("{1}", "9001") + ", " + entry.Replace("{0}", "2").Replace("{1}", "9002") + ", " + entry.Replace("{0}", "3").Replace("{1}", "70001") + " ] }";
			// The file is written before launch, so the wishlist reply already holds three entries
			// when the screen opens.
			OpenCollection(data => System.IO.File.WriteAllText(System.IO.Path.Combine(data, "member", "collection", "wishlist", "list_info.json"), wishlists));
			_game.TapWhenShown("/CollectionTopScene/_myCollectionButton");
			_game.TapWhenShown("/CollectionMyItemScene/_collectionView/_collectionListContainer/itemContainerTable/CollectionListItem00000000/_itemTable/_itemCell2");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: collection_wishlist_max_title"));
			// The refusal has to come from the client alone: no add request may reach the server.
			Assert.DoesNotContain("collection/wishlist/add", _game.ServerLog.ToString());
		}

		[Fact]
		public void AMedalExchangeWithTooFewMedalsIsRefused()
		{
			OpenCollection();
			_game.TapWhenShown("/CollectionTopScene/_medalExchangeButton");

			// The second row costs 50 medals, more than the member holds.
			_game.TapWhenShown("/CollectionMedalExchangeScene/_listContainer/itemContainerTable/CollectionMedalExchangeListItem00000001");
			Assert.True(_game.ScreenShows("label /ItemDialogWindow/_titleLabel: 2000金幣"));
			_game.TapWhenShown("/ItemDialogWindow/_anotherActionButton");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: collection_cant_medal_exchange_title"));
			Assert.DoesNotContain("collection/medal/exchange", _game.ServerLog.ToString());
		}
	}

	/// <summary>
	/// xUnit runs test classes in the same collection one at a time, never in parallel with each
	/// other.
	/// </summary>
	[Collection("engine")]
	public class CollectionItemPageTests
	{
		public CollectionItemPageTests()
		{
			// xUnit builds a new instance for each fact, so the engine is started before every
			// test.
			TestEngine.Start();
		}

		[Fact]
		public void ASixthIconPushedOntoTheEmptySecondPageLetsThePagesTurn()
		{
			var manager = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("CollectionItemPageManager")).GetComponent<CollectionItemPageManager>();
			// The page prefab is set after Instantiate and before the first Step.
			manager.pagePrefab = Resources.Load<GameObject>("CollectionItemPageContent");
			EngineHost.Step();
			var items = new System.Collections.Generic.List<Obtero.Models.Data.ItemData>();
			for (int i = 0; i < 5; i++) items.Add(new Obtero.Models.Data.ItemData());
			manager.SetUp(items);
			// Steps frames until page 1, the second page, exists. It must still be empty, since
			// the sixth icon has to be its only one.
			Assert.True(TestEngine.StepUntil(() => manager.GetCollectionItemPage(1) != null));

			manager.CreateNewIcon(new Obtero.Models.Data.ItemData());
			Assert.Single(manager.GetCollectionItemPage(1).iconSprites);
			// NextPage moves to page 1 only if that page now holds the icon.
			manager.NextPage();
			Assert.Equal(1, manager.CurrentPage);
		}
	}
}
