/*
 * Builds, from constants, a defender line setting with a single animation pattern whose catch
 * animation number is 9. The pattern receives nine mover settings, each created with an offset and
 * a scale and appended in order. After all nine are in the list, the code sets each mover's
 * position number, animation name, direction and move duration by index. Those per-index settings
 * therefore depend on the order of the blocks. The finished pattern is attached to the line
 * setting, which is then returned.
 */
using UnityEngine;

/// <summary>
/// Line setting.
/// </summary>
public class LineWorkBackHome_9
{

	/// <summary>
	/// Gets the line setting.
	/// </summary>
	/// <returns>The line setting.</returns>
	public static GameDefenderMoveController._lineSetting GetLineSetting ()
	{
		// Returned to the caller once the one pattern below has been added to it.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting ();


		// DefenderPattern_9
{
	// Movers are added immediately, so this relies on the constructor providing a non-null movers
	// list.
	GameDefenderMoveController._animationPattern defencePattern = new GameDefenderMoveController._animationPattern ();
	
	// Nine, equal to the class suffix; the lone GoroCatchPose mover is also the ninth, at index 8.
	defencePattern.catchAnimationNumber = 9;
	defencePattern.catchSoundShowTime = 0.5f;
	
	// defencePosition_1
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Only the first mover starts at zero offset here.
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.44999695f, 0.44999695f, 0.0f);
		
		// Becomes movers[0]: positionNumber 1, Crouth, FrontLeft, 0.1.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_2
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(16.0f, 56.0f, 0.0f);
		defencePosition.scale = new Vector3(0.5f, 0.5f, 0.0f);
		
		// Becomes movers[1], the only mover with a runAnimationName (RunCatcher), plus
		// CrouchCatcher, BackRight and 0.4.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_3
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(33.7f, 39.45f, 0.0f);
		defencePosition.scale = new Vector3(0.3999939f, 0.3999939f, 0.0f);
		
		// Becomes movers[2]: RunGloveLeftPose, BackLeft, 0.35.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_4
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Furthest offset to the right, 77.9 on x.
		defencePosition.relativePosition = new Vector3(77.9f, 33.6f, 0.0f);
		defencePosition.scale = new Vector3(0.33999634f, 0.33999634f, 0.0f);
		
		// As movers[3] it gets RunGloveLeftPose, BackRight and 0.65, the longest move duration in
		// this pattern.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_5
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-23.95f, -7.9f, 0.0f);
		defencePosition.scale = new Vector3(0.37998962f, 0.37998962f, 0.0f);
		
		// Becomes movers[4]: Crouth, FrontRight, 0.4.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_6
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(44.25f, 6.7f, 0.0f);
		defencePosition.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_7
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// A small offset of 4 right and 1 down.
		defencePosition.relativePosition = new Vector3(4.0f, -1.0f, 0.0f);
		defencePosition.scale = new Vector3(0.27999878f, 0.27999878f, 0.0f);
		
		// As movers[6] it gets Crouth, FrontRight and 0.2, the shortest duration after the first
		// mover's 0.1.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_8
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(74.95f, -15.25f, 0.0f);
		defencePosition.scale = new Vector3(0.269989f, 0.269989f, 0.0f);
		
		// Becomes movers[7]: Crouth, FrontRight, 0.36.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_9
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(56.65f, -1.0f, 0.0f);
		defencePosition.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		
		// Last block, movers[8], receiving GoroCatchPose, FrontLeft and 0.6; indexing up to 8
		// below requires all nine blocks to be present.
		defencePattern.movers.Add (defencePosition);
	}
	
	(defencePattern.movers [0]).positionNumber = 1;
	(defencePattern.movers [1]).positionNumber = 2;
	(defencePattern.movers [2]).positionNumber = 3;
	(defencePattern.movers [3]).positionNumber = 4;
	(defencePattern.movers [4]).positionNumber = 5;
	(defencePattern.movers [5]).positionNumber = 6;
	(defencePattern.movers [6]).positionNumber = 7;
	(defencePattern.movers [7]).positionNumber = 8;
	(defencePattern.movers [8]).positionNumber = 9;
	(defencePattern.movers [1]).runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher.ToString ();
	(defencePattern.movers [0]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [1]).animationName = PlayerAvatarAnimation.AnimationName.CrouchCatcher.ToString ();
	(defencePattern.movers [2]).animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString ();
	(defencePattern.movers [3]).animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString ();
	(defencePattern.movers [4]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [5]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [6]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [7]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [8]).animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString ();
	(defencePattern.movers [0]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [1]).direction = BaseAvatarAnimation.Direction.BackRight;
	(defencePattern.movers [2]).direction = BaseAvatarAnimation.Direction.BackLeft;
	(defencePattern.movers [3]).direction = BaseAvatarAnimation.Direction.BackRight;
	(defencePattern.movers [4]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [5]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [6]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [7]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [8]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [0]).moveDuration = 0.1f;
	(defencePattern.movers [1]).moveDuration = 0.4f;
	(defencePattern.movers [2]).moveDuration = 0.35f;
	(defencePattern.movers [3]).moveDuration = 0.65f;
	(defencePattern.movers [4]).moveDuration = 0.4f;
	(defencePattern.movers [5]).moveDuration = 0.35f;
	(defencePattern.movers [6]).moveDuration = 0.2f;
	(defencePattern.movers [7]).moveDuration = 0.36f;
	(defencePattern.movers [8]).moveDuration = 0.6f;
	
	// Attached after every index assignment; animation names are stored as enum member names via
	// ToString, so renaming an AnimationName member changes these strings.
	lineSetting.animationPattern.Add (defencePattern);
}
		
		// Each call rebuilds and returns new objects.
		return lineSetting;
	}
}
