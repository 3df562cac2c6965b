/*
 * Returns a new _lineSetting holding a single animation pattern whose catch number is 8 and whose
 * nine movers each get an offset, scale, position number, animation name, direction and move
 * duration. GetLineSetting creates and lists the movers first, then assigns their numbers, names,
 * directions and durations in separate blocks. Each call allocates everything anew and shares no
 * state with other calls. It uses the same nine-mover layout as the other LineWork classes here;
 * only the values differ.
 */
using UnityEngine;

/// <summary>
/// 	単打
/// 	ダブルプレーの動きを行う際に参考にした動作
/// </summary>
public class LineWorkHitSingle_8{

	/// <summary>
	/// Empty constructor; no instance is needed to call GetLineSetting.
	/// </summary>
	public LineWorkHitSingle_8 (){
	}

	/// <summary>
	/// The field assignments after the Add calls reach the list entries only if _moverSetting is a
	/// class rather than a struct.
	/// </summary>
	public static GameDefenderMoveController._lineSetting GetLineSetting(){
		GameDefenderMoveController._lineSetting newLineSetting = new GameDefenderMoveController._lineSetting ();
		GameDefenderMoveController._animationPattern newAnimationPattern = new GameDefenderMoveController._animationPattern ();
		// Equal to this class's suffix, as in the other single-hit classes shown.
		newAnimationPattern.catchAnimationNumber = 8;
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
		// Only the first and second movers sit at a zero offset in this pattern. Every other mover
		// has a nonzero x and y, and z is always 0.
		second1Setting.relativePosition = new Vector3 (30.95f , -8.9f , 0);
		second1Setting.scale = new Vector3 (0.45999146f, 0.45999146f, 0);
		newAnimationPattern.movers.Add(second1Setting);
		
		GameDefenderMoveController._moverSetting third1Setting = new GameDefenderMoveController._moverSetting ();
		third1Setting.relativePosition = new Vector3 (-18.9f , 19.9f , 0);
		third1Setting.scale = new Vector3 (0.34999084f, 0.34999084f, 0);
		newAnimationPattern.movers.Add(third1Setting);
		
		GameDefenderMoveController._moverSetting three3Setting = new GameDefenderMoveController._moverSetting ();
		three3Setting.relativePosition = new Vector3 (-27f , -0.2f , 0);
		three3Setting.scale = new Vector3 (0.37998962f, 0.37998962f, 0);
		newAnimationPattern.movers.Add(three3Setting);
		
		GameDefenderMoveController._moverSetting five3Setting = new GameDefenderMoveController._moverSetting ();
		// The sixth mover lies furthest out, at (66.9, 55.15). Its scale of 0.28 is smaller than
		// the 0.5 of the second mover.
		five3Setting.relativePosition = new Vector3 (66.9f , 55.15f , 0);
		five3Setting.scale = new Vector3 (0.27999878f, 0.27999878f, 0);
		newAnimationPattern.movers.Add(five3Setting);
		
		GameDefenderMoveController._moverSetting one3Setting = new GameDefenderMoveController._moverSetting ();
		one3Setting.relativePosition = new Vector3 (30.3f , 2f , 0);
		one3Setting.scale = new Vector3 (0.27999878f, 0.27999878f, 0);
		newAnimationPattern.movers.Add(one3Setting);
		
		GameDefenderMoveController._moverSetting four3Setting = new GameDefenderMoveController._moverSetting ();
		four3Setting.relativePosition = new Vector3 (22.5f , 4.2f , 0);
		four3Setting.scale = new Vector3 (0.25f, 0.25f, 0);
		newAnimationPattern.movers.Add(four3Setting);
		
		GameDefenderMoveController._moverSetting four4Setting = new GameDefenderMoveController._moverSetting ();
		four4Setting.relativePosition = new Vector3 (-28f , 16.2f , 0);
		four4Setting.scale = new Vector3 (0.2999878f, 0.2999878f, 0);
		newAnimationPattern.movers.Add(four4Setting);
		
		
		
		// Numbers follow the Add order, giving list index i the number i + 1. Keep both orders in
		// step if movers are added or removed.
		first1Setting.positionNumber = 1;
		first2Setting.positionNumber = 2;
		second1Setting.positionNumber = 3;
		third1Setting.positionNumber = 4;
		three3Setting.positionNumber = 5;
		five3Setting.positionNumber = 6;
		one3Setting.positionNumber = 7;
		four3Setting.positionNumber = 8;
		four4Setting.positionNumber = 9;
		
		// Enum names become strings through ToString, so the stored text is the member name as
		// spelled. The eighth mover (four3Setting) is the only one given GoroCatchPose; in the
		// seventh single-hit pattern it was the seventh.
		first1Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		first2Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		second1Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		third1Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		three3Setting.animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		five3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		one3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		four3Setting.animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
		four4Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		
		// Directions mix Front and Back here. The first and third movers differ, FrontLeft against
		// BackLeft.
		first1Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		first2Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		second1Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		third1Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		three3Setting.direction = BaseAvatarAnimation.Direction.FrontRight;
		five3Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		one3Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		four3Setting.direction = BaseAvatarAnimation.Direction.FrontLeft;
		four4Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		
		// The eighth mover, the one with GoroCatchPose, has the longest duration at 0.6. The first
		// two have the shortest at 0.1.
		first1Setting.moveDuration = 0.1f;
		first2Setting.moveDuration = 0.1f;
		second1Setting.moveDuration = 0.35f;
		third1Setting.moveDuration = 0.5f;
		three3Setting.moveDuration = 0.35f;
		five3Setting.moveDuration = 0.5f;
		one3Setting.moveDuration = 0.45f;
		four3Setting.moveDuration = 0.6f;
		four4Setting.moveDuration = 0.45f;

		// One pattern is added, so the result's animationPattern list has a single entry.
		newLineSetting.animationPattern.Add(newAnimationPattern);
		return newLineSetting;
	}
}
