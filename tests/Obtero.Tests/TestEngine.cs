using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	[CollectionDefinition("engine", DisableParallelization = true)]
	public class EngineCollection
	{
	}

	/// <summary>Starts the engine stand-in afresh for a test, with its data under a temp folder.</summary>
	public static class TestEngine
	{
		public static readonly string RepoRoot = FindRepoRoot();

		public static string Start()
		{
			// A request an earlier test left in flight finishes before the engine is reset.
			StepUntil(() => !Obtero.Logic.ApplicationLogic.Instance.isDuringExecution);
			EngineHost.Reset();
			// The game starts once; between tests the request hooks of the managers the reset destroyed go too.
			foreach (var name in new[] { "_onStartRequests", "_onFinishRequests" })
			{
				var hooks = typeof(Obtero.Logic.ApplicationLogic).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				((System.Collections.IList)hooks.GetValue(Obtero.Logic.ApplicationLogic.Instance)).Clear();
			}
			var data = Path.Combine(Path.GetTempPath(), "obtero-tests-" + Guid.NewGuid().ToString("N"));
			EngineHost.PersistentDataPath = Path.Combine(data, "persistent");
			EngineHost.TemporaryCachePath = Path.Combine(data, "cache");
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			Directory.CreateDirectory(EngineHost.TemporaryCachePath);
			EngineHost.ResourcesPath = Path.Combine(RepoRoot, "002_Obtero", "Resources");
			EngineHost.StreamingAssetsPath = Path.Combine(RepoRoot, "002_Obtero", "StreamingAssets");
			return data;
		}

		/// <summary>Loads the server stand-in's client data as the game's master data.</summary>
		public static void LoadServerMasterData()
		{
			bool loaded = false;
			Obtero.Logic.ApplicationLogic.Instance.PrepareBootstrap(File.ReadAllText(Path.Combine(RepoRoot, "stubs", "GameServer", "data", "client_data.json")), () => loaded = true, status => { });
			Assert.True(loaded);
		}

		/// <summary>Steps frames until the condition holds; false when it never does.</summary>
		public static bool StepUntil(Func<bool> condition, int maxFrames = 300)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				EngineHost.Step();
				Thread.Sleep(1);
			}
			return condition();
		}

		/// <summary>A loopback port that nothing listens on.</summary>
		public static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		static string FindRepoRoot()
		{
			var dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Obtero.sln")))
			{
				dir = dir.Parent;
			}
			return dir.FullName;
		}
	}

	/// <summary>An HTTP listener on 127.0.0.1 and a free port that records each request and answers with the reply set.</summary>
	public sealed class TestServer : IDisposable
	{
		public class Received
		{
			public string Method;
			public string Path;
			public string Query;
			public string Body;
			public WebHeaderCollection Headers;
		}

		readonly HttpListener _listener = new HttpListener();
		readonly List<Received> _received = new List<Received>();
		public int Status = 200;
		public string Reply = "{}";
		public string Url { get; private set; }

		public TestServer()
		{
			Url = "http://127.0.0.1:" + TestEngine.FreePort() + "/";
			_listener.Prefixes.Add(Url);
			_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		/// <summary>The reply wrapped in the envelope the client parses.</summary>
		public void ReplyResult(string resultJson, int error = 0)
		{
			Reply = "{\"status\":200,\"error\":" + error + ",\"timestamp\":1700000000,\"result\":" + resultJson + "}";
		}

		public List<Received> Requests
		{
			get { lock (_received) return new List<Received>(_received); }
		}

		void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = _listener.GetContext(); }
				catch (Exception) { return; }
				var request = context.Request;
				string body;
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
				lock (_received)
				{
					_received.Add(new Received { Method = request.HttpMethod, Path = request.Url.AbsolutePath, Query = request.Url.Query.TrimStart('?'), Body = body, Headers = (WebHeaderCollection)request.Headers });
				}
				var bytes = Encoding.UTF8.GetBytes(Reply);
				context.Response.StatusCode = Status;
				context.Response.ContentType = "application/json";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		public void Dispose()
		{
			_listener.Stop();
			_listener.Close();
		}
	}
}
