/*
 * Produces a new _lineSetting holding one animation pattern with catch number 9 and nine movers.
 * Each mover is given a relative offset, a scale, a position number from 1 to 9, an animation name
 * string, a direction and a move duration. GetLineSetting adds all movers to the pattern's list
 * first and assigns most fields in later blocks. It finally places the pattern in the line setting
 * and returns it. The layout matches the sibling LineWork classes; only the numbers differ.
 */
using UnityEngine;

/// <summary>
/// 	単打
/// 	ダブルプレーの動きを行う際に参考にした動作
/// </summary>
public class LineWorkHitSingle_9{

	/// <summary>
	/// Carries no fields; GetLineSetting is static and never constructs this class.
	/// </summary>
	public LineWorkHitSingle_9 (){
	}

	/// <summary>
	/// The positionNumber, animationName, direction and moveDuration writes come after each Add.
	/// They affect the listed movers only if _moverSetting is a class; with a struct, the list
	/// would hold unchanged copies.
	/// </summary>
	public static GameDefenderMoveController._lineSetting GetLineSetting(){
		GameDefenderMoveController._lineSetting newLineSetting = new GameDefenderMoveController._lineSetting ();
		GameDefenderMoveController._animationPattern newAnimationPattern = new GameDefenderMoveController._animationPattern ();
		// Matches the class suffix, like 7 and 8 in the other single-hit classes.
		newAnimationPattern.catchAnimationNumber = 9;
		newAnimationPattern.catchSoundShowTime = 0.5f;
		
		GameDefenderMoveController._moverSetting first1Setting = new GameDefenderMoveController._moverSetting ();
		first1Setting.relativePosition = new Vector3 (0 , 0 , 0);
		first1Setting.scale = new Vector3 (0.44999695f, 0.44999695f, 0);
		newAnimationPattern.movers.Add(first1Setting);
		
		GameDefenderMoveController._moverSetting first2Setting = new GameDefenderMoveController._moverSetting ();
		first2Setting.relativePosition = new Vector3 (0 , 0 , 0);
		first2Setting.scale = new Vector3 (0.5f, 0.5f, 0);
		newAnimationPattern.movers.Add(first2Setting);
		
		GameDefenderMoveController._moverSetting second1Setting = new GameDefenderMoveController._moverSetting ();
		// From here on every offset is nonzero; only the first two movers stay at (0, 0, 0). The
		// third mover's scale, 0.4, is smaller than the first two.
		second1Setting.relativePosition = new Vector3 (33.7f , 39.45f , 0);
		second1Setting.scale = new Vector3 (0.3999939f, 0.3999939f, 0);
		newAnimationPattern.movers.Add(second1Setting);
		
		GameDefenderMoveController._moverSetting third1Setting = new GameDefenderMoveController._moverSetting ();
		// The fourth mover is placed furthest right, at x = 77.9, and the eighth nearly as far at
		// 74.95.
		third1Setting.relativePosition = new Vector3 (77.9f , 33.6f , 0);
		third1Setting.scale = new Vector3 (0.33999634f, 0.33999634f, 0);
		newAnimationPattern.movers.Add(third1Setting);
		
		GameDefenderMoveController._moverSetting three3Setting = new GameDefenderMoveController._moverSetting ();
		three3Setting.relativePosition = new Vector3 (-23.95f , -7.9f , 0);
		three3Setting.scale = new Vector3 (0.37998962f, 0.37998962f, 0);
		newAnimationPattern.movers.Add(three3Setting);
		
		GameDefenderMoveController._moverSetting five3Setting = new GameDefenderMoveController._moverSetting ();
		five3Setting.relativePosition = new Vector3 (44.25f , 6.7f , 0);
		five3Setting.scale = new Vector3 (0.2999878f, 0.2999878f, 0);
		newAnimationPattern.movers.Add(five3Setting);
		
		GameDefenderMoveController._moverSetting one3Setting = new GameDefenderMoveController._moverSetting ();
		one3Setting.relativePosition = new Vector3 (4f , -1f , 0);
		one3Setting.scale = new Vector3 (0.27999878f, 0.27999878f, 0);
		newAnimationPattern.movers.Add(one3Setting);
		
		GameDefenderMoveController._moverSetting four3Setting = new GameDefenderMoveController._moverSetting ();
		four3Setting.relativePosition = new Vector3 (74.95f , -15.25f , 0);
		four3Setting.scale = new Vector3 (0.269989f, 0.269989f, 0);
		newAnimationPattern.movers.Add(four3Setting);
		
		GameDefenderMoveController._moverSetting four4Setting = new GameDefenderMoveController._moverSetting ();
		four4Setting.relativePosition = new Vector3 (56.65f , -1f , 0);
		four4Setting.scale = new Vector3 (0.2999878f, 0.2999878f, 0);
		newAnimationPattern.movers.Add(four4Setting);
		
		
		
		// Numbers 1 to 9 follow the Add order, so a mover's list index is its number minus 1. For
		// example, four3Setting is added eighth and numbered 8.
		first1Setting.positionNumber = 1;
		first2Setting.positionNumber = 2;
		second1Setting.positionNumber = 3;
		third1Setting.positionNumber = 4;
		three3Setting.positionNumber = 5;
		five3Setting.positionNumber = 6;
		one3Setting.positionNumber = 7;
		four3Setting.positionNumber = 8;
		four4Setting.positionNumber = 9;
		
		// Each name is an enum member turned into a string with ToString, so renaming a member
		// changes what is stored. GoroCatchPose goes to the ninth mover, four4Setting.
		first1Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		first2Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		second1Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		third1Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		three3Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		five3Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		one3Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		four3Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		four4Setting.animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
		
		// The fifth to eighth movers all face FrontRight, while the third and fourth face BackLeft
		// and BackRight.
		first1Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		first2Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		second1Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		third1Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		three3Setting.direction = BaseAvatarAnimation.Direction.FrontRight;
		five3Setting.direction = BaseAvatarAnimation.Direction.FrontRight;
		one3Setting.direction = BaseAvatarAnimation.Direction.FrontRight;
		four3Setting.direction = BaseAvatarAnimation.Direction.FrontRight;
		four4Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		
		// The fourth mover has the longest duration at 0.65, then the ninth at 0.6. The seventh is
		// the shortest after the first two, at 0.2.
		first1Setting.moveDuration = 0.1f;
		first2Setting.moveDuration = 0.1f;
		second1Setting.moveDuration = 0.35f;
		third1Setting.moveDuration = 0.65f;
		three3Setting.moveDuration = 0.4f;
		five3Setting.moveDuration = 0.35f;
		one3Setting.moveDuration = 0.2f;
		four3Setting.moveDuration = 0.36f;
		four4Setting.moveDuration = 0.6f;

		// The line setting ends up with this single pattern.
		newLineSetting.animationPattern.Add(newAnimationPattern);
		return newLineSetting;
	}
}
