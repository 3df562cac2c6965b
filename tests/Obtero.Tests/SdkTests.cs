/*
 * Drives the GalleTec SDK wrapper and the Facebook share callback inside the test engine, against
 * a local TestServer that records every request. Tests that need an account sign in through SignIn
 * first, then check what their callbacks report and how many requests the server saw. The share
 * test reaches the Facebook wrapper's private listener methods by reflection.
 */
using System;
using GalleTec;
using Obtero.Models.Data;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>
	/// Being in the engine collection makes these tests run one after another on the one shared
	/// engine state.
	/// </summary>
	[Collection("engine")]
	public class SdkTests : IDisposable
	{
		readonly TestServer _server = new TestServer();

		public SdkTests()
		{
			TestEngine.Start();
			Config.SetHost(_server.Url);
			MyUserData.Instance.session = "S1";
		}

		public void Dispose()
		{
			_server.Dispose();
		}

		internal static void SignIn()
		{
			// Stays null until the callback runs, so the wait below can tell an answer that has
			// not come yet from a refusal.
			bool? signedIn = null;
			API.GalleTecAuth("zh-TW", (ok, data) => signedIn = ok);
			Assert.True(TestEngine.StepUntil(() => signedIn != null));
			Assert.True(signedIn.Value);
		}

		[Fact]
		public void SignInReachesItsCallbackWithTheStandInAccount()
		{
			SignIn();

			var user = API.GetUserInfo();
			Assert.False(string.IsNullOrEmpty(user.uid));
			Assert.False(string.IsNullOrEmpty(user.token));
		}

		[Fact]
		public void PurchaseEndsUnpaidWithoutAskingTheServer()
		{
			SignIn();
			MarketManager.Initialize();
			var before = API.GetPurchaseInfo();

			MarketManager.RequestPurchase("coin_100");

			// Waits until the purchase info differs from the one read before the request.
			Assert.True(TestEngine.StepUntil(() => API.GetPurchaseInfo() != before));
			var info = API.GetPurchaseInfo();
			Assert.NotEqual(1, info.errorCode);
			Assert.Equal("", info.tradeID);
			// Ten more frames give any late request time to reach the server before the request
			// count is checked.
			for (int i = 0; i < 10; i++) UnityEngine.EngineHost.Step();
			Assert.Empty(_server.Requests);
		}

		[Fact]
		public void AShareAnsweredWithOnlyItsPostIdIsReportedPosted()
		{
			bool? shared = null;
			var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			var parms = new System.Collections.Hashtable { { "type", "FeedShare" }, { "userData", null } };
			typeof(FBAPI).GetMethod("createListenPack", flags, null, new[] { typeof(FBAPI.OnCallback), typeof(FBAPI.CallbackType), typeof(object) }, null)
				.Invoke(FBAPI.Instance(), new object[] { (FBAPI.OnCallback)((ok, data) => shared = ok), FBAPI.CallbackType.FBFeedShare, parms });

			typeof(FBAPI).GetMethod("OnFeedShare", flags).Invoke(FBAPI.Instance(), new object[] { new ShareResult("{\"id\":\"10000001_20000002\"}") });

			Assert.True(shared);
		}

		/// <summary>
		/// Only RawResult carries content; PostId and Error are null and Cancelled is false, so the
		/// post id reaches OnFeedShare through the raw JSON alone.
		/// </summary>
		class ShareResult : Facebook.Unity.IShareResult
		{
			public ShareResult(string rawResult)
			{
				RawResult = rawResult;
			}

			public string PostId { get { return null; } }
			public string Error { get { return null; } }
			public System.Collections.Generic.IDictionary<string, object> ResultDictionary { get { return null; } }
			public string RawResult { get; private set; }
			public bool Cancelled { get { return false; } }
		}
	}
}
