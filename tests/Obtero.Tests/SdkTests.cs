/*
 * Tests of the platform sign-in and purchase calls against a local test server. The engine is
 * stepped until each callback fires. The constructor starts the engine, points Config at the test
 * server and sets session S1, and Dispose stops the server after each test. SignIn is shared by
 * both tests and is also marked internal.
 */
using System;
using GalleTec;
using Obtero.Models.Data;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>
	/// Sharing the engine collection keeps these tests from running in parallel with the other
	/// engine-driven test classes, since they all start the same engine.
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
			// The flag stays null until the callback runs, so the step loop can tell "no answer
			// yet" apart from a sign-in that answered false.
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

			// The step loop waits until GetPurchaseInfo no longer returns the value read before
			// the request, which marks the purchase as finished.
			Assert.True(TestEngine.StepUntil(() => API.GetPurchaseInfo() != before));
			var info = API.GetPurchaseInfo();
			// The purchase must not report error code 1 and must carry an empty trade id.
			Assert.NotEqual(1, info.errorCode);
			Assert.Equal("", info.tradeID);
			// Ten extra engine steps give any late request time to reach the server before the
			// check that none arrived.
			for (int i = 0; i < 10; i++) UnityEngine.EngineHost.Step();
			Assert.Empty(_server.Requests);
		}
	}
}
