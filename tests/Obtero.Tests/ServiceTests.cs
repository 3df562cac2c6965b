/*
 * Calls the game's service classes against a local TestServer and checks the path, query or JSON
 * body each one sends, and what its success or failure callback hands back. Every test queues the
 * server's reply with ReplyResult before making the call. The Call helper then drives the engine
 * until the call finishes and returns the one request the server received. The session set in the
 * constructor, S1, is expected in each query or body.
 */
using System;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data;
using Obtero.Service;
using Xunit;

namespace Obtero.Tests
{
	[Collection("engine")]
	public class ServiceTests : IDisposable
	{
		readonly TestServer _server = new TestServer();

		public ServiceTests()
		{
			TestEngine.Start();
			Config.SetHost(_server.Url);
			MyUserData.Instance.session = "S1";
		}

		public void Dispose()
		{
			_server.Dispose();
		}

		/// <summary>
		/// Hands the service call its own done and failure callbacks and steps the engine until
		/// either fires. It fails on any failure metadata and returns the request, asserting that
		/// the server got exactly one.
		/// </summary>
		TestServer.Received Call(Action<Action, AbstractService.OnFailure> call)
		{
			bool done = false;
			Metadata failure = null;
			call(() => done = true, metadata => failure = metadata);
			Assert.True(TestEngine.StepUntil(() => done || failure != null), "no reply");
			Assert.Null(failure);
			return Assert.Single(_server.Requests);
		}

		[Fact]
		public void MyPageReviewSendsThePointAndHandsBackTheStoreUrl()
		{
			_server.ReplyResult("{\"pop_up_review_store_url\":\"market://x\"}");
			string url = null;

			var sent = Call((done, fail) => MyPageService.New().Review(4, u => { url = u; done(); }, fail));

			Assert.Equal("/api/mypage/review", sent.Path);
			Assert.Equal("point=4&session=S1", sent.Query);
			Assert.Equal("market://x", url);
		}

		[Fact]
		public void TutorialCheckPointIsPostedAndRemembered()
		{
			_server.ReplyResult("{}");

			var sent = Call((done, fail) => TutorialService.New().PassCheckPointUser(3, () => done(), fail));

			Assert.Equal("/api/tutorial/pass_check_point_user", sent.Path);
			Assert.Equal(3, (int)JObject.Parse(sent.Body)["check_point"]);
			Assert.Equal("S1", (string)JObject.Parse(sent.Body)["session"]);
		}

		[Fact]
		public void TeamSyllableChangeHandsBackTheTypedTeam()
		{
			_server.ReplyResult("{\"team\":{\"id\":12,\"syllable\":\"KA\"}}");
			TeamLargeData team = null;

			var sent = Call((done, fail) => TeamService.New().ChangeSyllable("KA", t => { team = t; done(); }, fail));

			Assert.Equal("POST", sent.Method);
			Assert.Equal("/api/team/change_syllable", sent.Path);
			Assert.Equal("KA", (string)JObject.Parse(sent.Body)["syllable"]);
			Assert.Equal("KA", team.syllable);
		}

		[Fact]
		public void EventDetailHandsBackTheOpeningStory()
		{
			_server.ReplyResult("{\"opening_story\":{\"id\":31,\"story_serifs\":[]},\"user_gifts\":[]}");
			StoryData story = null;

			var sent = Call((done, fail) => EventService.New().Detail(8, (s, gifts) => { story = s; done(); }, fail));

			Assert.Equal("/api/event/detail", sent.Path);
			Assert.Equal("event_id=8&session=S1", sent.Query);
			Assert.Equal(31, story.id);
		}

		[Fact]
		public void FriendWishlistWithSortingOnLeavesOutTheFiltersNotGiven()
		{
			_server.ReplyResult("{\"user_collection_wishlists_with_user_info\":[],\"pager\":{\"current_page\":1},\"is_exist_unread_collection_wishlist\":0}");
			// The feature switches sit in a private static dictionary, reached by reflection, so
			// the sort switch can be turned on for this test only.
			var switches = (System.Collections.Generic.Dictionary<string, int>)typeof(Obtero.Logic.ApplicationLogic).GetField("_featureSwitches", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
			switches["Enable_Collection_Sort"] = 1;
			try
			{
				var sent = Call((done, fail) => CollectionService.New().WishlistFriendListInfo(1, null, null, CollectionService.SortColumn.Collection, Const.SortOrder.Descending, () => done(), fail));

				Assert.Equal("/api/collection/wishlist/friend_list_info", sent.Path);
				// The two null filters do not appear in the query; only the page, the sort pair
				// and the session do.
				Assert.Equal("page=1&sort_column=2&sort_order=2&session=S1", sent.Query);
			}
			finally
			{
				// Removing the key in finally keeps the switch from reaching later tests that
				// share the engine, even when an assertion above fails.
				switches.Remove("Enable_Collection_Sort");
			}
		}

		[Fact]
		public void ServerErrorReachesOnFailure()
		{
			// The second argument makes the reply carry error 1002, which must come back as the
			// failure metadata's error id.
			_server.ReplyResult("{}", 1002);
			Metadata failure = null;

			MyPageService.New().Review(4, u => Assert.Fail("success on an error"), metadata => failure = metadata);

			Assert.True(TestEngine.StepUntil(() => failure != null));
			Assert.Equal(1002, failure.error.id);
		}
	}
}
