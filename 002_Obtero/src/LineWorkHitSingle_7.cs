/*
 * Builds, on each call, a new defender line setting with one animation pattern of nine movers.
 * Each mover gets a relative position, a scale, a position number, an animation name, a facing
 * direction and a move duration. GetLineSetting fills the movers list in a fixed order and sets
 * the remaining fields afterwards. It then wraps the pattern in a _lineSetting and returns it.
 * Nothing is cached, so a caller may change the result without affecting later calls.
 */
using UnityEngine;

/// <summary>
/// 	単打
/// 	ダブルプレーの動きを行う際に参考にした動作
/// </summary>
public class LineWorkHitSingle_7{

	/// <summary>
	/// Holds no state, and the static GetLineSetting does not use an instance.
	/// </summary>
	public LineWorkHitSingle_7 (){
	}

	/// <summary>
	/// Each mover is added to the list before its positionNumber, animationName, direction and
	/// moveDuration are set. Those later writes reach the listed entries only if _moverSetting is a
	/// class; if it were a struct, the list would keep copies without them.
	/// </summary>
	public static GameDefenderMoveController._lineSetting GetLineSetting(){
		GameDefenderMoveController._lineSetting newLineSetting = new GameDefenderMoveController._lineSetting ();
		GameDefenderMoveController._animationPattern newAnimationPattern = new GameDefenderMoveController._animationPattern ();
		// The catch number matches this class's suffix, 7, as 8 and 9 do in the sibling single-hit
		// classes; the home-run classes set 0.
		newAnimationPattern.catchAnimationNumber = 7;
		newAnimationPattern.catchSoundShowTime = 0.5f;
		
		GameDefenderMoveController._moverSetting first1Setting = new GameDefenderMoveController._moverSetting ();
		first1Setting.relativePosition = new Vector3 (0 , 0 , 0);
		// Every scale here has equal x and y and a z of 0. Across the nine movers it runs from 0.5
		// for the second mover down to 0.25 for the seventh and eighth.
		first1Setting.scale = new Vector3 (0.44999695f, 0.44999695f, 0);
		newAnimationPattern.movers.Add(first1Setting);
		
		GameDefenderMoveController._moverSetting first2Setting = new GameDefenderMoveController._moverSetting ();
		first2Setting.relativePosition = new Vector3 (0 , 0 , 0);
		first2Setting.scale = new Vector3 (0.5f, 0.5f, 0);
		newAnimationPattern.movers.Add(first2Setting);
		
		GameDefenderMoveController._moverSetting second1Setting = new GameDefenderMoveController._moverSetting ();
		// Offsets use only x and y. The first, second and ninth movers keep a zero offset, while
		// the seventh reaches furthest, at (-104.15, 36.05).
		second1Setting.relativePosition = new Vector3 (24.8f , -20.75f , 0);
		second1Setting.scale = new Vector3 (0.47999573f, 0.47999573f, 0);
		newAnimationPattern.movers.Add(second1Setting);
		
		GameDefenderMoveController._moverSetting third1Setting = new GameDefenderMoveController._moverSetting ();
		third1Setting.relativePosition = new Vector3 (-25.15f , 22.65f , 0);
		third1Setting.scale = new Vector3 (0.34999084f, 0.34999084f, 0);
		newAnimationPattern.movers.Add(third1Setting);
		
		GameDefenderMoveController._moverSetting three3Setting = new GameDefenderMoveController._moverSetting ();
		three3Setting.relativePosition = new Vector3 (-42.15f , -0.75f , 0);
		three3Setting.scale = new Vector3 (0.37998962f, 0.37998962f, 0);
		newAnimationPattern.movers.Add(three3Setting);
		
		GameDefenderMoveController._moverSetting five3Setting = new GameDefenderMoveController._moverSetting ();
		five3Setting.relativePosition = new Vector3 (-71.65f , 25.9f , 0);
		five3Setting.scale = new Vector3 (0.2899933f, 0.2899933f, 0);
		newAnimationPattern.movers.Add(five3Setting);
		
		GameDefenderMoveController._moverSetting one3Setting = new GameDefenderMoveController._moverSetting ();
		one3Setting.relativePosition = new Vector3 (-104.15f , 36.05f , 0);
		one3Setting.scale = new Vector3 (0.25f, 0.25f, 0);
		newAnimationPattern.movers.Add(one3Setting);
		
		GameDefenderMoveController._moverSetting four3Setting = new GameDefenderMoveController._moverSetting ();
		four3Setting.relativePosition = new Vector3 (-54.6f , 6.2f , 0);
		four3Setting.scale = new Vector3 (0.25f, 0.25f, 0);
		newAnimationPattern.movers.Add(four3Setting);
		
		GameDefenderMoveController._moverSetting four4Setting = new GameDefenderMoveController._moverSetting ();
		four4Setting.relativePosition = new Vector3 (0 , 0 , 0);
		four4Setting.scale = new Vector3 (0.2999878f, 0.2999878f, 0);
		newAnimationPattern.movers.Add(four4Setting);
		
		
		
		// Position numbers run 1 to 9 in the order the movers were added, so list index i holds
		// number i + 1. The variable names do not follow that order: five3Setting is 6 and
		// one3Setting is 7.
		first1Setting.positionNumber = 1;
		first2Setting.positionNumber = 2;
		second1Setting.positionNumber = 3;
		third1Setting.positionNumber = 4;
		three3Setting.positionNumber = 5;
		five3Setting.positionNumber = 6;
		one3Setting.positionNumber = 7;
		four3Setting.positionNumber = 8;
		four4Setting.positionNumber = 9;
		
		// ToString yields the enum member name exactly as spelled, Crouth included, so renaming a
		// member changes the stored string. Only the seventh mover uses GoroCatchPose.
		first1Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		first2Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		second1Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		third1Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		three3Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		five3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		one3Setting.animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
		four3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		four4Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		
		first1Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		first2Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		second1Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		third1Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		three3Setting.direction = BaseAvatarAnimation.Direction.FrontRight;
		five3Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		one3Setting.direction = BaseAvatarAnimation.Direction.FrontRight;
		four3Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		four4Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		
		// The sixth mover has the longest duration, 0.65. The first, second and ninth have the
		// shortest, 0.1.
		first1Setting.moveDuration = 0.1f;
		first2Setting.moveDuration = 0.1f;
		second1Setting.moveDuration = 0.35f;
		third1Setting.moveDuration = 0.4f;
		three3Setting.moveDuration = 0.35f;
		five3Setting.moveDuration = 0.65f;
		one3Setting.moveDuration = 0.6f;
		four3Setting.moveDuration = 0.3f;
		four4Setting.moveDuration = 0.1f;

		// The returned line setting carries only this one pattern.
		newLineSetting.animationPattern.Add(newAnimationPattern);
		return newLineSetting;
	}
}
