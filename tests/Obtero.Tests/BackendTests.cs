/*
 * Integration tests that send requests through ApplicationLogic to a local TestServer and step the
 * test engine until the completion callback fires. The constructor starts the engine, points the
 * configured host at the server and puts session S1 on the user data, so every test starts signed
 * in with an empty request log. The tests cover the GET query, a signed POST body, refusals made
 * in the client, server and parse errors, the retry dialog after HTTP 500, and the feature
 * switches read from startup.
 */
using System.Linq;
using System;
using System.IO;
using Beltelio.Logic.Backend;
using Newtonsoft.Json.Linq;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Service;
using Xunit;

namespace Obtero.Tests
{
	/// <summary>
	/// Shares the engine collection with the other engine tests, so xUnit runs them one at a time
	/// over the same static engine and singletons.
	/// </summary>
	[Collection("engine")]
	public class BackendTests : IDisposable
	{
		readonly TestServer _server = new TestServer();

		public BackendTests()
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
		/// Returns the Metadata given to the callback. The assert fails with "no reply" if stepping
		/// stops before the callback has run.
		/// </summary>
		Metadata Execute(AbstractRequest request, params BackendOption[] options)
		{
			Metadata result = null;
			ApplicationLogic.Instance.Execute(request, metadata => result = metadata, options);
			Assert.True(TestEngine.StepUntil(() => result != null), "no reply");
			return result;
		}

		[Fact]
		public void GetCarriesItsQuerySessionAndVersionAndTypesTheReply()
		{
			_server.ReplyResult("{\"news_list\":[{\"id\":7,\"title\":\"hello\"}]}");
			var request = new NewsListRequest();
			request.parameters["since_id"] = 3;
			request.parameters["platform_type"] = 1;

			var metadata = Execute(request);

			var sent = Assert.Single(_server.Requests);
			Assert.Equal("GET", sent.Method);
			Assert.Equal("/api/news/list", sent.Path);
			// The session is added after the request's own parameters, which keep the order in
			// which they were set.
			Assert.Equal("since_id=3&platform_type=1&session=S1", sent.Query);
			Assert.Equal(Const.GetVersionString(), sent.Headers["X-Obtero-App-Version"]);
			Assert.True(metadata.isSuccess);
			var response = metadata.backendResult.responseObject.GetContent<NewsListResponse>();
			Assert.Equal(7, response.newsList[0].id);
			Assert.Equal("hello", response.newsList[0].title);
		}

		[Fact]
		public void SignedPostCarriesItsBodyAndSignature()
		{
			_server.ReplyResult("{}");
			var request = new CommonSerialCampaignUseSerialRequest();
			request.parameters["code"] = "ABC";

			Assert.True(Execute(request).isSuccess);

			var sent = Assert.Single(_server.Requests);
			Assert.Equal("POST", sent.Method);
			Assert.Equal("/api/common_serial_campaign/use_serial", sent.Path);
			var body = JObject.Parse(sent.Body);
			Assert.Equal("ABC", (string)body["code"]);
			Assert.Equal("S1", (string)body["session"]);
			Assert.False(string.IsNullOrEmpty(sent.Headers["X-Obtero-Signature"]));
		}

		[Fact]
		public void MissingSessionOrKeyFailsWithoutARequest()
		{
			var request = new NewsListRequest();
			// Without platform_type the required-key check fails as ClientError. Once it is set,
			// the empty session fails the session check instead.
			Assert.Equal(ErrorData.ErrorId.ClientError, (ErrorData.ErrorId)Execute(request).error.id);

			MyUserData.Instance.session = "";
			request.parameters["platform_type"] = 1;
			Assert.Equal(ErrorData.ErrorId.ClientSessionIsEmpty, (ErrorData.ErrorId)Execute(request).error.id);
			// Neither refusal reaches the server.
			Assert.Empty(_server.Requests);
		}

		[Fact]
		public void ServerErrorAndMalformedBodyEndInTheirErrors()
		{
			_server.ReplyResult("{}", 1002);
			var request = new NewsListRequest();
			request.parameters["platform_type"] = 1;
			var serverError = Execute(request);
			Assert.False(serverError.isSuccess);
			// The server's own error code, here 1002, becomes the error id even though the HTTP
			// exchange itself succeeded.
			Assert.Equal(1002, serverError.error.id);

			// The body is set directly so that it stops in the middle of the JSON.
			_server.Reply = "{\"status\":200,\"error\":0,\"result\":{\"news_list\":";
			var malformed = Execute(request);
			Assert.False(malformed.isSuccess);
			Assert.Equal(ErrorData.ErrorId.ClientCantParseResponse, (ErrorData.ErrorId)malformed.error.id);
			Assert.True(malformed.errorReportRequired);
		}

		[Fact]
		public void Http500IsRetriedOnceThenAsksAndEndsAsAConnectionErrorWhenClosed()
		{
			_server.Status = 500;
			var request = new NewsListRequest();
			request.parameters["platform_type"] = 1;
			Metadata metadata = null;
			ApplicationLogic.Instance.Execute(request, m => metadata = m, BackendOption.CanCancelRetrying);

			// After the one automatic retry the player is asked; Close ends the call with the error.
			Button close = null;
			Assert.True(TestEngine.StepUntil(() => (close = UnityEngine.Object.FindObjectsOfType<Button>()
				.FirstOrDefault(b => b.GetComponentsInChildren<UISprite>(true).Any(s => s.spriteName == "btn_txt_close"))) != null));
			// Two requests were sent, the first one and its single automatic retry, and no
			// callback has run while the dialog waits.
			Assert.Equal(2, _server.Requests.Count);
			Assert.Null(metadata);
			// The dialog's buttons carry the colliders their prefab would hold.
			foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
			{
				if (button.GetComponent<UnityEngine.Collider>() == null) button.gameObject.AddComponent<UnityEngine.BoxCollider>();
			}
			UnityEngine.EngineHost.Tap(close.gameObject);
			Assert.True(TestEngine.StepUntil(() => metadata != null));

			// Closing the dialog sends no third request, and the result keeps the last HTTP
			// status.
			Assert.Equal(2, _server.Requests.Count);
			Assert.Equal(ErrorData.ErrorId.ClientConnectionFailed, (ErrorData.ErrorId)metadata.error.id);
			Assert.Equal(500, metadata.backendResult.statusCode);
		}

		[Fact]
		public void GameFunctionsFollowTheStartupFeatureSwitches()
		{
			_server.ReplyResult("{\"version\":1,\"feature_switches\":{\"enable_mission_skip\":1,\"Enable_Ad_Video\":0}}");
			bool done = false;
			RootService.New().StartupJson("android", "startup", () => done = true, metadata => { });
			Assert.True(TestEngine.StepUntil(() => done));

			// The platform and name passed to StartupJson form the request path.
			Assert.Equal("/api/android/startup", Assert.Single(_server.Requests).Path);
			// The lowercase key enable_mission_skip still turns on Enable_Mission_Skip. A value of
			// 0 turns a switch off, and a switch missing from the reply reads as off.
			Assert.True(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Mission_Skip));
			Assert.False(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video));
			Assert.False(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_CAR));
		}
	}
}
