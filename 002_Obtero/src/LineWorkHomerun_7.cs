/*
 * Builds a new _lineSetting containing one animation pattern whose catch number is 0. Its nine
 * movers each get an offset, a scale, a position number, an animation name, a direction and a move
 * duration. GetLineSetting first creates and lists the movers and then sets most of their fields
 * in grouped blocks. It wraps the pattern and returns it, allocating everything anew on each call
 * with no shared state. The structure matches the other LineWork classes; only the values differ.
 */
using UnityEngine;

/// <summary>
/// 	ヒットのランナーの動き
/// 	走者の矢印or中腰で逃げる動き
/// </summary>
public class LineWorkHomerun_7{

	/// <summary>
	/// Empty and unused by GetLineSetting, which is static.
	/// </summary>
	public LineWorkHomerun_7 (){
	}

	/// <summary>
	/// Fields written after Add reach the listed movers only when _moverSetting is a class; if it
	/// were a struct, those later writes would be lost on copies.
	/// </summary>
	public static GameDefenderMoveController._lineSetting GetLineSetting(){
		GameDefenderMoveController._lineSetting newLineSetting = new GameDefenderMoveController._lineSetting ();
		GameDefenderMoveController._animationPattern newAnimationPattern = new GameDefenderMoveController._animationPattern ();
		// The home-run classes set 0 here, where the single-hit classes set 7, 8 or 9.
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
		// Five movers keep a zero offset in this pattern: the first four and the ninth. The third
		// and fourth still get nonzero durations of 0.35 and 0.4.
		second1Setting.relativePosition = new Vector3 (0 , 0 , 0);
		second1Setting.scale = new Vector3 (0.44999695f, 0.44999695f, 0);
		newAnimationPattern.movers.Add(second1Setting);
		
		GameDefenderMoveController._moverSetting third1Setting = new GameDefenderMoveController._moverSetting ();
		third1Setting.relativePosition = new Vector3 (0 , 0 , 0);
		third1Setting.scale = new Vector3 (0.36999512f, 0.36999512f, 0);
		newAnimationPattern.movers.Add(third1Setting);
		
		GameDefenderMoveController._moverSetting three3Setting = new GameDefenderMoveController._moverSetting ();
		three3Setting.relativePosition = new Vector3 (-0.7f , 24.15f , 0);
		three3Setting.scale = new Vector3 (0.36999512f, 0.36999512f, 0);
		newAnimationPattern.movers.Add(three3Setting);
		
		GameDefenderMoveController._moverSetting five3Setting = new GameDefenderMoveController._moverSetting ();
		// The sixth mover has the largest offset, (-81.35, 60.9), and also the longest duration,
		// 0.9.
		five3Setting.relativePosition = new Vector3 (-81.35f , 60.9f , 0);
		five3Setting.scale = new Vector3 (0.2899933f, 0.2899933f, 0);
		newAnimationPattern.movers.Add(five3Setting);
		
		GameDefenderMoveController._moverSetting one3Setting = new GameDefenderMoveController._moverSetting ();
		one3Setting.relativePosition = new Vector3 (-42.5f , 69.2f , 0);
		// At 0.2 the seventh mover has the smallest scale in this pattern. As everywhere here, x
		// equals y and z is 0.
		one3Setting.scale = new Vector3 (0.19999695f, 0.19999695f, 0);
		newAnimationPattern.movers.Add(one3Setting);
		
		GameDefenderMoveController._moverSetting four3Setting = new GameDefenderMoveController._moverSetting ();
		four3Setting.relativePosition = new Vector3 (-70.9f , 8.05f , 0);
		four3Setting.scale = new Vector3 (0.23999023f, 0.23999023f, 0);
		newAnimationPattern.movers.Add(four3Setting);
		
		GameDefenderMoveController._moverSetting four4Setting = new GameDefenderMoveController._moverSetting ();
		four4Setting.relativePosition = new Vector3 (0 , 0 , 0);
		four4Setting.scale = new Vector3 (0.2999878f, 0.2999878f, 0);
		newAnimationPattern.movers.Add(four4Setting);
		
		
		
		// Numbers 1 to 9 follow the Add order, so index i in movers holds number i + 1. The names
		// do not follow it; five3Setting is 6.
		first1Setting.positionNumber = 1;
		first2Setting.positionNumber = 2;
		second1Setting.positionNumber = 3;
		third1Setting.positionNumber = 4;
		three3Setting.positionNumber = 5;
		five3Setting.positionNumber = 6;
		one3Setting.positionNumber = 7;
		four3Setting.positionNumber = 8;
		four4Setting.positionNumber = 9;
		
		// The enum member names are stored as strings via ToString. No mover here uses Crouth or
		// GoroCatchPose; the sixth to eighth use RunGloveLeftPose and the rest DefenceStand.
		first1Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		first2Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		second1Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		third1Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		three3Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		five3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		one3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		four3Setting.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		four4Setting.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		
		// Every mover faces a Back direction. The first, third, fourth and fifth face BackRight;
		// the second and sixth to ninth face BackLeft.
		first1Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		first2Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		second1Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		third1Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		three3Setting.direction = BaseAvatarAnimation.Direction.BackRight;
		five3Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		one3Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		four3Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		four4Setting.direction = BaseAvatarAnimation.Direction.BackLeft;
		
		// Durations range from 0.1 for the first, second and ninth movers up to 0.9 for the sixth.
		first1Setting.moveDuration = 0.1f;
		first2Setting.moveDuration = 0.1f;
		second1Setting.moveDuration = 0.35f;
		third1Setting.moveDuration = 0.4f;
		three3Setting.moveDuration = 0.3f;
		five3Setting.moveDuration = 0.9f;
		one3Setting.moveDuration = 0.8f;
		four3Setting.moveDuration = 0.6f;
		four4Setting.moveDuration = 0.1f;

		// The result holds exactly one pattern.
		newLineSetting.animationPattern.Add(newAnimationPattern);
		return newLineSetting;
	}
}
