/*
 * Checks the knock-score popup's tween in the test engine. After Play the container rises partway
 * toward y 70 while the callback is still pending, and it finally ends at exactly 70 with alpha 0
 * and the callback called.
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
			// Sharing the "engine" collection keeps xUnit from running these classes in parallel
			// against one engine.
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
			// After 0.05 the container lies strictly between its start and its end of 70.
			Assert.InRange(container.localPosition.y, 1f, 69f);
			Assert.False(done);

			Assert.True(TestEngine.StepUntil(() => done, 60));
			Assert.Equal(new Vector3(0, 70, 0), container.localPosition);
			Assert.Equal(0f, score.GetComponentInChildren<ColorObject>(true).alpha);
		}
	}
}
