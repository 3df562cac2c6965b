/*
 * Tests the engine-side framework: singletons, the scene manager's load order and history, object
 * pools, the compressed token file and line-by-line URL text. The probe components record what the
 * framework calls on them in static fields, so each test resets those fields before acting and
 * asserts on them afterwards. Scene probes hold back their init callback, which lets a test see
 * the state between InitAsync and StartScene. Every test steps the engine itself, usually through
 * StepUntil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Beltelio;
using Beltelio.Util;
using Obtero.Models.Data;
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	public class ProbeSingleton : Singleton<ProbeSingleton>
	{
		public static int inits;

		public override void Init()
		{
			// Counts every Init call; the test zeroes it before the first Instance access, so 1
			// means one creation in total.
			inits++;
		}
	}

	public class ProbeSceneA : SceneRootBase
	{
		/// <summary>
		/// Shared by ProbeSceneA and ProbeSceneB; GetType().Name tells their entries apart.
		/// </summary>
		public static List<string> log = new List<string>();

		public override void InitWithParam(object sceneParam)
		{
			log.Add(GetType().Name + ".param:" + sceneParam);
		}

		public override void InitAsync(Action onComplete)
		{
			log.Add(GetType().Name + ".InitAsync");
			// Holding the callback keeps the scene from starting until the test calls it.
			pending = onComplete;
		}

		public override void StartScene()
		{
			log.Add(GetType().Name + ".StartScene");
		}

		/// <summary>
		/// Static, so a ProbeSceneB instance overwrites it with its own callback.
		/// </summary>
		public static Action pending;
	}

	/// <summary>
	/// Inherits every override, so its entries land in the same log under its own name.
	/// </summary>
	public class ProbeSceneB : ProbeSceneA
	{
	}

	public class PooledProbe : MonoBehaviour
	{
	}

	public class GrowingProbe : MonoBehaviour
	{
	}

	[Collection("engine")]
	public class FrameworkTests
	{
		/// <summary>
		/// Runs before each test; the shared "engine" collection keeps these tests from running in
		/// parallel.
		/// </summary>
		public FrameworkTests()
		{
			TestEngine.Start();
		}

		[Fact]
		public void SingletonIsMadeAndInitialisedOnceAndKeptAcrossASceneChange()
		{
			ProbeSingleton.inits = 0;
			var first = ProbeSingleton.Instance;
			Assert.Same(first, ProbeSingleton.Instance);

			EngineHost.LoadScene("ProbeSceneA");
			EngineHost.Step();
			EngineHost.Step();

			Assert.True(first != null);
			// The static instance field still holds the first object after the scene load, so
			// nothing was created anew.
			Assert.Same(first, ProbeSingleton.instance);
			Assert.Equal(1, ProbeSingleton.inits);
		}

		[Fact]
		public void SceneManagerLoadsInitsAndStartsScenesAndGoesBackInItsHistory()
		{
			ProbeSceneA.log.Clear();
			var manager = SceneManager.Instance;

			manager.ChangeScene<ProbeSceneA>("p1");
			Assert.True(TestEngine.StepUntil(() => ProbeSceneA.log.Contains("ProbeSceneA.InitAsync")));
			EngineHost.Step();
			// One more step proves StartScene waits for the held callback rather than for a frame.
			Assert.DoesNotContain("ProbeSceneA.StartScene", ProbeSceneA.log);
			ProbeSceneA.pending();
			Assert.True(TestEngine.StepUntil(() => manager.currentMainScene == typeof(ProbeSceneA) && !manager.isChanging));
			Assert.Equal(new[] { "ProbeSceneA.param:p1", "ProbeSceneA.InitAsync", "ProbeSceneA.StartScene" }, ProbeSceneA.log);

			ProbeSceneA.log.Clear();
			manager.ChangeScene<ProbeSceneB>("p2");
			Assert.True(TestEngine.StepUntil(() => ProbeSceneA.pending != null && ProbeSceneA.log.Contains("ProbeSceneB.InitAsync")));
			ProbeSceneA.pending();
			Assert.True(TestEngine.StepUntil(() => manager.currentMainScene == typeof(ProbeSceneB) && !manager.isChanging));
			Assert.Contains("ProbeSceneB.StartScene", ProbeSceneA.log);
			Assert.Equal(typeof(ProbeSceneA), manager.previousMainScene);
			// The previous scene's root object is destroyed once the change ends.
			Assert.True(TestEngine.StepUntil(() => GameObject.Find("ProbeSceneA") == null));

			ProbeSceneA.log.Clear();
			// Cleared so the wait below only ends when the scene loaded by the back step hands
			// over a new callback.
			ProbeSceneA.pending = null;
			bool backDone = false;
			Assert.True(manager.BackScene(() => backDone = true));
			Assert.True(TestEngine.StepUntil(() => ProbeSceneA.pending != null));
			ProbeSceneA.pending();
			Assert.True(TestEngine.StepUntil(() => backDone));
			Assert.Equal(typeof(ProbeSceneA), manager.currentMainScene);
			// Going back replays the stored parameter "p1" along with the full init order.
			Assert.Equal(new[] { "ProbeSceneA.param:p1", "ProbeSceneA.InitAsync", "ProbeSceneA.StartScene" }, ProbeSceneA.log);
			// With ProbeSceneA the only scene left in the history, there is nowhere further to go
			// back.
			Assert.False(manager.BackScene());
		}

		[Fact]
		public void PoolHandsOutTakesBackAndRefusesOrGrowsWhenShort()
		{
			var pooling = PoolingManager.Instance;
			var prefab = new GameObject("pooled").AddComponent<PooledProbe>();
			// Capacity 1 with Fail: once the single instance is out, the next request returns
			// null.
			pooling.AddPoolingObject(prefab, 1, PoolingManager.ShortageBehaviour.Fail);

			var one = pooling.GetPoolingObject<PooledProbe>();
			Assert.True(one != null && one.gameObject.activeSelf && one.transform.parent == null);
			Assert.NotSame(prefab, one);
			Assert.Null(pooling.GetPoolingObject<PooledProbe>());

			pooling.ReleasePoolingObject(one);
			Assert.False(one.gameObject.activeSelf);
			Assert.Same(pooling.transform, one.transform.parent);
			Assert.Same(one, pooling.GetPoolingObject<PooledProbe>());

			// A pool of size 1 made this way grows, so two requests give two different objects.
			pooling.CheckAndAddPoolingObject(new GameObject("growing").AddComponent<GrowingProbe>(), 1);
			var a = pooling.GetPoolingObject<GrowingProbe>();
			var b = pooling.GetPoolingObject<GrowingProbe>();
			Assert.True(a != null && b != null);
			Assert.NotSame(a, b);

			pooling.RemovePoolingObject<PooledProbe>();
			Assert.False(pooling.IsPooling<PooledProbe>());
			Assert.Null(pooling.GetPoolingObject<PooledProbe>());
		}

		[Fact]
		public void TokenFileIsCompressedAndReadBackWhenThePreferenceIsGone()
		{
			MyUserData.Instance.token = "token-\u00e9-1";

			var path = JsonExporter.GetFilePath(MyUserData.tokenDataFileName);
			Assert.Equal("token-\u00e9-1", Encoding.UTF8.GetString(CompressUtil.ReadFromCompressedFile(path)));
			// 0x1f 0x8b is the gzip header, showing the file is gzip-compressed.
			Assert.Equal(new byte[] { 0x1f, 0x8b }, new[] { File.ReadAllBytes(path)[0], File.ReadAllBytes(path)[1] });

			PlayerPrefs.DeleteKey("kwt_token");
			// With the preference gone, the token is read back from the file and written to the
			// preferences again.
			Assert.Equal("token-\u00e9-1", MyUserData.Instance.token);
			Assert.Equal("token-\u00e9-1", PlayerPrefs.GetString("kwt_token"));
		}

		[Fact]
		public void TextIsReadFromAUrlLineByLine()
		{
			using (var server = new TestServer())
			{
				server.Reply = "first\nsecond";
				Assert.Equal(new[] { "first", "second" }, TextFileUtil.ReadFromUrl(server.Url + "lines.txt"));
			}
		}
	}
}
