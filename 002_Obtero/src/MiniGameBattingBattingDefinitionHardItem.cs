/*
 * Grades a depth as the normal item does, but gives precision home runs in the three home run
 * bands and grades a depth exactly at missRight as HitRight rather than Miss. With Fill's values,
 * a depth of 1.15 gives PrecisionHomerunCenter.
 */
using UnityEngine;

public class MiniGameBattingBattingDefinitionHardItem : MiniGameBattingBattingDefinitionItem {
	
	public override MiniGameAnimationController.ActionResultType GetResult (float pointRate) {
		if(pointRate > this.missRight) {
			return MiniGameAnimationController.ActionResultType.Miss;
		} else if(pointRate > this.hitRight) {
			return MiniGameAnimationController.ActionResultType.HitRight;
		} else if(pointRate > this.homerunRight) {
			return MiniGameAnimationController.ActionResultType.PrecisionHomerunRight;
		} else if(pointRate > this.homerunCenter) {
			return MiniGameAnimationController.ActionResultType.PrecisionHomerunCenter;
		} else if(pointRate > this.homerunLeft) {
			return MiniGameAnimationController.ActionResultType.PrecisionHomerunLeft;
		} else if(pointRate > this.hitCenter) {
			return MiniGameAnimationController.ActionResultType.HitCenter;
		} else if(pointRate > this.hitLeft) {
			return MiniGameAnimationController.ActionResultType.HitLeft;
		} else if(pointRate > this.missLeft) {
			return MiniGameAnimationController.ActionResultType.Miss;
		}
		// Depths at or below missLeft fall through to None.
		return MiniGameAnimationController.ActionResultType.None;
	}
}
