/*
 * Unit tests for the backend request and response types, run without a server. They check how
 * parameters become a query string or a JSON body, and that a signed POST gets its signature
 * header only once its body is built. They check that signing is refused for a GET or a request
 * with no session, and that a reply's result is typed from the request type. They also check that
 * missing required parameters are listed and how the stubbed-data loader finds and refuses
 * entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Beltelio.Logic.Backend;
using Beltelio.Mock.StubbedData;
using Beltelio.Util;
using Newtonsoft.Json;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Xunit;

namespace Obtero.Tests
{
	public class BackendRequestTests
	{
		[Fact]
		public void QueryStringRepeatsListKeysAndEscapesValues()
		{
			var request = new BackendRequest("http://127.0.0.1/api/news/list");
			request.parameters["a"] = new List<int> { 1, 2 };
			request.parameters["b"] = "x y&z";

			// A list value repeats its key once per element, in list order. Spaces and ampersands
			// are percent-escaped, so a value cannot split a pair.
			Assert.Equal("a=1&a=2&b=x%20y%26z", request.BuildUrlQueryString());
		}

		[Fact]
		public void SignedPostCarriesAMaskedNonceTimeAndHash()
		{
			var request = new BackendRequest(BackendRequest.RequestMethod.POST, "http://127.0.0.1/api/game/finish");
			request.parameters["score"] = 3;
			request.SetSession("session", "S1");
			request.SetSignature("X-Obtero-Signature", "secret", new byte[18], "mask");

			// The signature header exists only after the body has been built, so asking for
			// headers first throws.
			Assert.Throws<Exception>(() => request.GetHeaders());
			var body = Encoding.UTF8.GetString(request.BuildPostData());
			Assert.Equal("{\"score\":3,\"session\":\"S1\"}", body);

			var signature = request.GetHeaders()["X-Obtero-Signature"];
			// The header is Base64 of a string XORed with the mask. Undoing both gives
			// nonce:seconds:hash, where the nonce has eight characters, the time is within five
			// seconds of now and the hash is 64 lowercase hex digits.
			var parts = StringUtil.XOR(Encoding.UTF8.GetString(Convert.FromBase64String(signature)), "mask").Split(':');
			Assert.Equal(3, parts.Length);
			Assert.Equal(8, parts[0].Length);
			var now = DateTimeUtil.ToEpoch(DateTimeUtil.Now);
			Assert.InRange(long.Parse(parts[1]), now - 5, now + 5);
			Assert.Matches("^[0-9a-f]{64}$", parts[2]);
		}

		[Fact]
		public void SignatureIsRefusedOnGetAndWithoutSession()
		{
			var get = new BackendRequest("http://127.0.0.1/api/ping");
			Assert.Throws<Exception>(() => get.SetSignature("k", "s", new byte[18], "m"));

			var post = new BackendRequest(BackendRequest.RequestMethod.POST, "http://127.0.0.1/api/x");
			post.SetSignature("k", "s", new byte[18], "m");
			// A POST signed without a session is refused when its body is built, not when the
			// signature is set.
			Assert.Throws<Exception>(() => post.BuildPostData());
		}

		[Fact]
		public void ResultIsTypedFromTheRequestType()
		{
			var json = "{\"status\":200,\"error\":0,\"timestamp\":1,\"result\":{\"challenge\":\"abc\"}}";
			var response = JsonConvert.DeserializeObject<JsonNetBackendResponse>(json, new SmartJsonConverter(typeof(RequestChallengeRequest)));

			Assert.Equal("abc", Assert.IsType<RequestChallengeResponse>(response.result).challenge);
		}

		[Fact]
		public void RequiredKeysMissingFromParametersAreReported()
		{
			var request = new NewsListRequest();
			var missing = request.Validate(new Dictionary<string, object> { { "session", "S" }, { "since_id", 1 } });

			Assert.Equal(new List<string> { "platform_type" }, missing);
		}

		[Fact]
		public void StubbedDataLooksUpByNameAndKeyAndRefusesUnknownOnes()
		{
			var path = Path.Combine(Path.GetTempPath(), "stubbed-" + Guid.NewGuid() + ".json");
			File.WriteAllText(path, "{\"Item\":{\"values\":{\"a\":{\"challenge\":\"c1\"}}}}");
			var loader = new StubbedDataLoader();
			Assert.Throws<Exception>(() => loader.GetObject<RequestChallengeResponse>("Item", "a"));

			loader.Initialize(path);

			Assert.Equal("c1", loader.GetObject<RequestChallengeResponse>("Item", "a").challenge);
			Assert.Throws<Exception>(() => loader.GetObject<RequestChallengeResponse>("Other", "a"));
			Assert.Throws<Exception>(() => loader.GetObject<RequestChallengeResponse>("Item", "b"));
			File.Delete(path);
		}
	}
}
