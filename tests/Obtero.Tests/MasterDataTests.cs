/*
 * Checks master data lookups without a game session. Each test starts the shared test engine and
 * feeds JSON through Prepare, which calls PrepareBootstrap. The master-loaded callback must fire
 * before the call returns, while the cache status may come later, so the engine is stepped until
 * the status arrives. Lookups then go through the static MasterDataManager, whose tables are
 * replaced by each load.
 */
using System.Linq;
using System.IO;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>
	/// Tests in the same xUnit collection never run in parallel. That matters here because the
	/// engine and MasterDataManager are shared static state.
	/// </summary>
	[Collection("engine")]
	public class MasterDataTests
	{
		public MasterDataTests()
		{
			TestEngine.Start();
		}

		static ApplicationLogic.ClientDataCacheStatus? Prepare(string json)
		{
			bool masterLoaded = false;
			ApplicationLogic.ClientDataCacheStatus? status = null;
			// Both callbacks only set locals. The first is asserted straight away, so it has to
			// run during the call; the second is waited for below.
			ApplicationLogic.Instance.PrepareBootstrap(json, () => masterLoaded = true, s => status = s);
			Assert.True(masterLoaded);
			Assert.True(TestEngine.StepUntil(() => status != null));
			return status;
		}

		[Fact]
		public void BundledMasterDataIsLoadedAndLookedUp()
		{
			// Loads the master data file shipped in StreamingAssets, which reports the NotUse
			// cache status.
			var json = File.ReadAllText(Path.Combine(TestEngine.RepoRoot, "002_Obtero", "StreamingAssets", "master_data_json.txt"));

			Assert.Equal(ApplicationLogic.ClientDataCacheStatus.NotUse, Prepare(json));

			Assert.Equal("強打型", MasterDataManager.GetAvatar(2).name);
			// Each lookup is checked once with an id in the table and once with an id just past
			// it, which must give null rather than throw.
			Assert.Null(MasterDataManager.GetAvatar(99));
			Assert.Equal("扭蛋店員", MasterDataManager.GetNpc(117).name);
			Assert.Null(MasterDataManager.GetNpc(118));
			Assert.Equal("一般聯盟", MasterDataManager.GetLeagueData(2).name);
			Assert.Null(MasterDataManager.GetLeagueData(3));
			Assert.Equal(201, MasterDataManager.GetCutie(201).id);
			Assert.Null(MasterDataManager.GetCutie(202));
		}

		[Fact]
		public void ClientDataReplyReplacesTheTablesAndGivesSeasonsAndErrors()
		{
			// The reply comes wrapped in the server envelope with a result object, and the tables
			// are read from inside result.
			Prepare("{\"status\":200,\"error\":0,\"timestamp\":1,\"result\":{\"version\":7," +
				"\"seasons\":[{\"id\":5,\"number\":3}]," +
				"\"avatars\":[{\"id\":4,\"name\":\"A4\"}]," +
				"\"errors\":[{\"id\":1002,\"name\":\"ResultNotFound\",\"action_type\":3,\"message\":\"none\"}," +
				"{\"id\":15014,\"name\":\"ClientConnectionFailed\",\"action_type\":5,\"message\":\"offline\"}]}}");

			Assert.Equal("A4", MasterDataManager.GetAvatar(4).name);
			// Avatar 2 from any earlier load is gone, which shows that a load replaces the table
			// instead of merging into it.
			Assert.Null(MasterDataManager.GetAvatar(2));
			Assert.Equal(3, MasterDataManager.GetSeasonNumber(5));
			// For the unknown season id 6 the lookup returns 6 itself instead of failing.
			Assert.Equal(6, MasterDataManager.GetSeasonNumber(6));

			var server = MasterDataManager.GetErrorData(1002);
			Assert.Equal(ErrorData.ActionType.DialogAlert, server.actionType);
			Assert.Equal("none", server.message);
			// The client error is looked up by the enum's numeric value. Action type 3 reads as
			// DialogAlert and 5 as Retry, and the unknown id 4242 gives null.
			var client = MasterDataManager.GetErrorData((int)ErrorData.ErrorId.ClientConnectionFailed);
			Assert.Equal(ErrorData.ActionType.Retry, client.actionType);
			Assert.Equal("offline", client.message);
			Assert.Null(MasterDataManager.GetErrorData(4242));
		}

		[Fact]
		public void SkillsItemsAndEventTermsByTypeAreLookedUpAndTheStartupGivesTheCurrentSeason()
		{
			// This reply has no envelope, yet the same loader reads it.
			Prepare("{\"version\":2," +
				"\"skills\":[{\"id\":11,\"name\":\"S11\"}]," +
				"\"items\":[{\"id\":21,\"name\":\"I21\"}]," +
				"\"event_terms\":[{\"id\":1,\"event_id\":8,\"term_number\":2,\"term_type\":2}," +
				"{\"id\":2,\"event_id\":8,\"term_number\":1,\"term_type\":1},{\"id\":3,\"event_id\":9,\"term_number\":1,\"term_type\":1}]}");

			Assert.Equal("S11", MasterDataManager.GetSkillData(11).name);
			Assert.Null(MasterDataManager.GetSkillData(12));
			Assert.Equal("I21", MasterDataManager.GetItem(21).name);
			Assert.Null(MasterDataManager.GetItem(22));
			// Only event 8's terms come back, and not in list order: id 2 (term 1, type 1) comes
			// before id 1 (term 2, type 2).
			Assert.Equal(new long[] { 2, 1 }, MasterDataManager.GetEventTerms(8).Select(t => (long)t.id).ToArray());
			// Filtering by Open keeps only the term with term_type 1.
			Assert.Equal(2, (long)Assert.Single(MasterDataManager.GetEventTerms(8, EventTermLargeData.TermType.Open)).id);

			// The startup reply sets currentSeason on its own, separately from the master tables.
			MasterDataManager.LoadStartupJson(Newtonsoft.Json.JsonConvert.DeserializeObject<Obtero.Models.Data.Response.StartupJsonResponse>("{\"current_season\":{\"id\":5,\"number\":3}}"));
			Assert.Equal(3, MasterDataManager.currentSeason.number);
		}
	}
}
