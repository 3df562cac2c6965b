/*
 * Returns a newly built _lineSetting with one animation pattern, catch number 0, and nine movers.
 * Each mover carries an offset, scale, position number, animation name, facing direction and move
 * duration. GetLineSetting adds the movers to the pattern in a fixed order, then fills numbers,
 * names, directions and durations in separate passes. Each call creates new objects and keeps no
 * state between calls. The shape is shared with the other LineWork classes shown; only the values
 * change.
 */
using UnityEngine;

/// <summary>
/// 	ホームランの第一キーイベント
/// 	走者の矢印or中腰で逃げる動き
/// </summary>
public class LineWorkHomerun_8{

	/// <summary>
	/// Has no state; callers use the static GetLineSetting without an instance.
	/// </summary>
	public LineWorkHomerun_8 (){
	}

	/// <summary>
	/// The grouped field writes after the Add calls change the listed movers only if _moverSetting
	/// is a class; a struct would leave the list with copies lacking them.
	/// </summary>
	public static GameDefenderMoveController._lineSetting GetLineSetting(){
		GameDefenderMoveController._lineSetting newLineSetting = new GameDefenderMoveController._lineSetting ();
		GameDefenderMoveController._animationPattern newAnimationPattern = new GameDefenderMoveController._animationPattern ();
		// As in the other home-run class, the catch number is 0 rather than a class suffix.
		newAnimationPattern.catchAnimationNumber = 0;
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
		// The first, second, third and fifth movers stay at a zero offset. The fourth, sixth,
		// seventh, eighth and ninth are moved, and z is always 0.
		second1Setting.relativePosition = new Vector3 (0 , 0 , 0);
		second1Setting.scale = new Vector3 (0.44999695f, 0.44999695f, 0);
		newAnimationPattern.movers.Add(second1Setting);
		
		GameDefenderMoveController._moverSetting third1Setting = new GameDefenderMoveController._moverSetting ();
		third1Setting.relativePosition = new Vector3 (-14.85f , 23.85f , 0);
		third1Setting.scale = new Vector3 (0.33999634f, 0.33999634f, 0);
		newAnimationPattern.movers.Add(third1Setting);
		
		GameDefenderMoveController._moverSetting three3Setting = new GameDefenderMoveController._moverSetting ();
		three3Setting.relativePosition = new Vector3 (0 , 0 , 0);
		three3Setting.scale = new Vector3 (0.36999512f, 0.36999512f, 0);
		newAnimationPattern.movers.Add(three3Setting);
		
		GameDefenderMoveController._moverSetting five3Setting = new GameDefenderMoveController._moverSetting ();
		// The sixth mover has the largest offset, (83.85, 82.7). The eighth, at (65.55, 41.6), has
		// the smallest scale, 0.21.
		five3Setting.relativePosition = new Vector3 (83.85f , 82.7f , 0);
		five3Setting.scale = new Vector3 (0.269989f, 0.269989f, 0);
		newAnimationPattern.movers.Add(five3Setting);
		
		GameDefenderMoveController._moverSetting one3Setting = new GameDefenderMoveController._moverSetting ();
		one3Setting.relativePosition = new Vector3 (53f , 27.4f , 0);
		one3Setting.scale = new Vector3 (0.27999878f, 0.27999878f, 0);
		newAnimationPattern.movers.Add(one3Setting);
		
		GameDefenderMoveController._moverSetting four3Setting = new GameDefenderMoveController._moverSetting ();
		four3Setting.relativePosition = new Vector3 (65.55f , 41.6f , 0);
		four3Setting.scale = new Vector3 (0.20999146f, 0.20999146f, 0);
		newAnimationPattern.movers.Add(four3Setting);
		
		GameDefenderMoveController._moverSetting four4Setting = new GameDefenderMoveController._moverSetting ();
		four4Setting.relativePosition = new Vector3 (-18.85f , 51.8f , 0);
		four4Setting.scale = new Vector3 (0.27999878f, 0.27999878f, 0);
		newAnimationPattern.movers.Add(four4Setting);
		
		
		
		// Position numbers follow the Add order from 1 to 9, so list index plus one equals the
		// number; three3Setting, added fifth, is 5.
		first1Setting.positionNumber = 1;
		first2Setting.positionNumber = 2;
		second1Setting.positionNumber = 3;
		third1Setting.positionNumber = 4;
		three3Setting.positionNumber = 5;
		five3Setting.positionNumber = 6;
		one3Setting.positionNumber = 7;
		four3Setting.positionNumber = 8;
		four4Setting.positionNumber = 9;
		
		// Names come from the enum's member names via ToString, so renaming a member changes the
		// stored text. Only the sixth and eighth movers use RunGloveLeftPose; the other seven use
		// DefenceStand.
		first1Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		first2Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		second1Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		third1Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		three3Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		five3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		one3Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		four3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		four4Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		
		// All nine directions are Back ones. Only the third, fourth and ninth face BackLeft; the
		// rest face BackRight.
		first1Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		first2Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		second1Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		third1Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		three3Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		five3Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		one3Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		four3Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		four4Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		
		// The eighth mover has the longest duration, 0.8, then the fourth at 0.65. The first two
		// have the shortest at 0.1.
		first1Setting.moveDuration = 0.1f;
		first2Setting.moveDuration = 0.1f;
		second1Setting.moveDuration = 0.3f;
		third1Setting.moveDuration = 0.65f;
		three3Setting.moveDuration = 0.3f;
		five3Setting.moveDuration = 0.4f;
		one3Setting.moveDuration = 0.6f;
		four3Setting.moveDuration = 0.8f;
		four4Setting.moveDuration = 0.6f;

		// Only this one pattern is placed in the returned line setting.
		newLineSetting.animationPattern.Add(newAnimationPattern);
		return newLineSetting;
	}
}
