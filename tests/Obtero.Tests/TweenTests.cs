/*
 * Runs two tweens in the stepped engine and checks their position, fade, scale and completion
 * callbacks.
 */
using UnityEngine;
using Xunit;

namespace Obtero.Tests
{
	[Collection("engine")]
	public class TweenTests
	{
		public TweenTests()
		{
			TestEngine.Start();
		}

		[Fact]
		public void ScorePopupRisesFadesAndCallsBack()
		{
			var score = Object.Instantiate(Resources.Load<GameObject>("MiniGame/MiniGameKnockScore")).GetComponent<MiniGameKnockScore>();
			EngineHost.Step();
			// The prefab's digit sprite, which its data would hold.
			score.GetComponentInChildren<NumberImage>(true).numberSpritePrefab.AddComponent<UISprite>();
			var container = score.transform.Find("_containerTransform");
			bool done = false;

			score.Play(12, () => done = true);
			EngineHost.Step(0.05f);
			// After 0.05 seconds the container is strictly between its start and its end height of
			// 70, and the callback has not fired. It fires once the rise ends at 70 with alpha at
			// 0.
			Assert.InRange(container.localPosition.y, 1f, 69f);
			Assert.False(done);

			Assert.True(TestEngine.StepUntil(() => done, 60));
			Assert.Equal(new Vector3(0, 70, 0), container.localPosition);
			Assert.Equal(0f, score.GetComponentInChildren<ColorObject>(true).alpha);
		}

		[Fact]
		public void ANewScalingCompletesTheRunningOneWithItsOwnCallback()
		{
			var motion = new GameObject("motion").AddComponent<MotionObject>();
			int first = 0, second = 0;

			motion.Scaling(1f, 2f, 1f, () => first++);
			EngineHost.Step(0.1f);
			// Starting a second scaling while the first runs completes the first at once, firing
			// its callback exactly once; the final scale is the second target, 3.
			motion.Scaling(1f, 3f, 1f, () => second++);
			Assert.Equal(1, first);
			Assert.Equal(0, second);

			Assert.True(TestEngine.StepUntil(() => second > 0, 60));
			Assert.Equal(1, first);
			Assert.Equal(new Vector3(3, 3, 3), motion.transform.localScale);
		}
	}
}
