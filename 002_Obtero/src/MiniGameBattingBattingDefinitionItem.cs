/*
 * Holds one pitch's depth thresholds and its clip, which MiniGameBattingBattingDefinition uses to
 * grade a swing. The thresholds are tested from the top down, so they must rise from missLeft to
 * missRight for every band to be reachable.
 */
using UnityEngine;

public class MiniGameBattingBattingDefinitionItem : MonoBehaviour {

	public float missLeft;
	public float hitLeft;
	public float hitCenter;
	public float homerunLeft;
	public float homerunCenter;
	public float homerunRight;
	public float hitRight;
	public float missRight;
	public AnimationClip animationClip;

	/// <summary>
	/// With Fill's values: 1.6 or more is Miss, above 1.4 HitRight, above 1.2 HomerunRight, above
	/// 1.1 HomerunCenter, above 1.0 HomerunLeft, above 0.8 HitCenter, above 0.6 HitLeft, above 0.4
	/// Miss, and anything else None.
	/// </summary>
	public virtual MiniGameAnimationController.ActionResultType GetResult (float pointRate) {
		if(pointRate >= this.missRight) {
			return MiniGameAnimationController.ActionResultType.Miss;
		} else if(pointRate > this.hitRight) {
			return MiniGameAnimationController.ActionResultType.HitRight;
		} else if(pointRate > this.homerunRight) {
			return MiniGameAnimationController.ActionResultType.HomerunRight;
		} else if(pointRate > this.homerunCenter) {
			return MiniGameAnimationController.ActionResultType.HomerunCenter;
		} else if(pointRate > this.homerunLeft) {
			return MiniGameAnimationController.ActionResultType.HomerunLeft;
		} else if(pointRate > this.hitCenter) {
			return MiniGameAnimationController.ActionResultType.HitCenter;
		} else if(pointRate > this.hitLeft) {
			return MiniGameAnimationController.ActionResultType.HitLeft;
		} else if(pointRate > this.missLeft) {
			return MiniGameAnimationController.ActionResultType.Miss;
		} else {
			return MiniGameAnimationController.ActionResultType.None;
		}
	}

	/// <summary>
	/// Gives a rate from 0 to 1 within each band. The rate rises from hitLeft to homerunLeft and
	/// rises again from homerunLeft to homerunCenter. It then falls to hitRight, to missRight, and
	/// to the depth 2 where Fill's curve ends. For example, 0.7 gives 0.1/0.4 = 0.25, and 1.25
	/// gives 1 - 0.15/0.3 = 0.5.
	/// </summary>
	public float GetPointRate (float pointRate) {
		float resultRate = 0.0f;
		if (pointRate > this.missRight) {
				resultRate = 1 - (pointRate - this.missRight) / (2 - this.missRight);
		} else if(pointRate > this.hitRight) {
				resultRate = 1 - (pointRate - this.hitRight) / (this.missRight - this.hitRight);
		} else if(pointRate > this.homerunCenter) {
			resultRate = 1 - (pointRate - this.homerunCenter) / (this.hitRight - this.homerunCenter);
		} else if(pointRate > this.homerunLeft) {
			resultRate =  (pointRate - this.homerunLeft) / (this.homerunCenter - this.homerunLeft);
		} else if(pointRate > this.hitLeft) {
			resultRate = (pointRate - this.hitLeft) / (this.homerunLeft - this.hitLeft);
		} else {
			resultRate =  0.0f;
		}

		return resultRate;
	}
}
