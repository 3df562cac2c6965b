using System;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>Town's collection: the member requests an item for the wishlist and exchanges a completed task for its reward.</summary>
	public sealed class CollectionTests : GameTest
	{
		[Fact]
		public void MemberRequestsAnItemAndExchangesACollection()
		{
			const string list = "/CollectionMyItemScene/_collectionView/_collectionListContainer/itemContainerTable/CollectionListItem00000000";
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_collectionButton");
			_game.TapWhenShown("/CollectionTopScene/_myCollectionButton");

			// The third card, which the member lacks, goes on the wishlist.
			_game.TapWhenShown(list + "/_itemTable/_itemCell2");
			_game.TapWhenShown("/CollectionWishlistConfirmWindow/_dialog/buttonContainerTable/buttonPrefab01");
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
		public void AMedalExchangeWithTooFewMedalsIsRefused()
		{
			_game.Launch(member: true);
			_game.LogIn();
			_game.TapWhenShown("/TodayNewsDialogWindow/_closeButton", 120);
			_game.TapWhenShown("/CommonScene/_townTab");
			_game.TapWhenShown("/TownScene/_collectionButton");
			_game.TapWhenShown("/CollectionTopScene/_medalExchangeButton");

			// The second row costs 50 medals, more than the member holds.
			_game.TapWhenShown("/CollectionMedalExchangeScene/_listContainer/itemContainerTable/CollectionMedalExchangeListItem00000001");
			Assert.True(_game.ScreenShows("label /ItemDialogWindow/_titleLabel: 2000金幣"));
			_game.TapWhenShown("/ItemDialogWindow/_anotherActionButton");
			Assert.True(_game.ScreenShows("label /DialogWindow/_dialog/titleLabel: collection_cant_medal_exchange_title"));
			Assert.DoesNotContain("collection/medal/exchange", _game.ServerLog.ToString());
		}
	}
}
