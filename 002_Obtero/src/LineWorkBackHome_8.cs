/*
 * Builds a defender line setting containing one animation pattern with catch animation number 8
 * and nine movers, using fixed values only. GetLineSetting creates the pattern and appends the
 * movers one block at a time. It then sets position numbers, animation names, directions and move
 * durations through movers[0] to movers[8]. As a result, each block's place in the sequence ties
 * its offset and scale to the values assigned later by index. Moving, adding or removing a block
 * shifts those pairings.
 */
using UnityEngine;

/// <summary>
/// Line setting.
/// </summary>
public class LineWorkBackHome_8
{

	/// <summary>
	/// Gets the line setting.
	/// </summary>
	/// <returns>The line setting.</returns>
	public static GameDefenderMoveController._lineSetting GetLineSetting ()
	{
		// Result object; the code below adds exactly one pattern to its animationPattern list.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting ();


		// DefenderPattern_8
{
	// The movers list is used straight away, so the constructor must already have created it.
	GameDefenderMoveController._animationPattern defencePattern = new GameDefenderMoveController._animationPattern ();
	
	// Eight, matching the class suffix; the single GoroCatchPose mover below is the eighth, at
	// index 7.
	defencePattern.catchAnimationNumber = 8;
	defencePattern.catchSoundShowTime = 0.5f;
	
	// defencePosition_1
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Only the first mover sits at zero offset in this pattern.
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
		
		// Becomes movers[1], the one mover given runAnimationName RunCatcher, plus CrouchCatcher,
		// BackRight and 0.4.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_3
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(30.95f, -8.9f, 0.0f);
		defencePosition.scale = new Vector3(0.45999146f, 0.45999146f, 0.0f);
		
		// Becomes movers[2]: Crouth, FrontLeft, 0.35.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_4
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-18.9f, 19.9f, 0.0f);
		defencePosition.scale = new Vector3(0.34999084f, 0.34999084f, 0.0f);
		
		// Becomes movers[3]: RunGloveLeftPose, BackLeft, 0.5.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_5
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-27.0f, -0.2f, 0.0f);
		defencePosition.scale = new Vector3(0.37998962f, 0.37998962f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_6
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Largest offset here, 66.9 right and 55.15 up, with a scale just under 0.28.
		defencePosition.relativePosition = new Vector3(66.9f, 55.15f, 0.0f);
		defencePosition.scale = new Vector3(0.27999878f, 0.27999878f, 0.0f);
		
		// As movers[5] it gets RunGloveLeftPose, BackRight and 0.5.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_7
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(30.3f, 2.0f, 0.0f);
		defencePosition.scale = new Vector3(0.27999878f, 0.27999878f, 0.0f);
		
		// The later field writes through movers[6] change this same object, which C# permits only
		// because the mover type is a class; index 6 receives RunGloveLeftPose, BackRight, 0.45.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_8
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(22.5f, 4.2f, 0.0f);
		defencePosition.scale = new Vector3(0.25f, 0.25f, 0.0f);
		
		// As movers[7] it gets GoroCatchPose, FrontLeft and 0.6, the longest move duration in this
		// pattern.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_9
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-28.0f, 16.2f, 0.0f);
		defencePosition.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		
		// Last block, movers[8]; the assignments below index up to 8, so fewer than nine blocks
		// would make them throw ArgumentOutOfRangeException.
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
	(defencePattern.movers [2]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [3]).animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString ();
	(defencePattern.movers [4]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [5]).animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString ();
	(defencePattern.movers [6]).animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString ();
	(defencePattern.movers [7]).animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString ();
	(defencePattern.movers [8]).animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString ();
	(defencePattern.movers [0]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [1]).direction = BaseAvatarAnimation.Direction.BackRight;
	(defencePattern.movers [2]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [3]).direction = BaseAvatarAnimation.Direction.BackLeft;
	(defencePattern.movers [4]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [5]).direction = BaseAvatarAnimation.Direction.BackRight;
	(defencePattern.movers [6]).direction = BaseAvatarAnimation.Direction.BackRight;
	(defencePattern.movers [7]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [8]).direction = BaseAvatarAnimation.Direction.BackLeft;
	(defencePattern.movers [0]).moveDuration = 0.1f;
	(defencePattern.movers [1]).moveDuration = 0.4f;
	(defencePattern.movers [2]).moveDuration = 0.35f;
	(defencePattern.movers [3]).moveDuration = 0.5f;
	(defencePattern.movers [4]).moveDuration = 0.35f;
	(defencePattern.movers [5]).moveDuration = 0.5f;
	(defencePattern.movers [6]).moveDuration = 0.45f;
	(defencePattern.movers [7]).moveDuration = 0.6f;
	(defencePattern.movers [8]).moveDuration = 0.45f;
	
	// Added only after all per-mover values are set; this is the only pattern this method
	// attaches.
	lineSetting.animationPattern.Add (defencePattern);
}
		
		// Each call returns a fresh line setting with newly built movers.
		return lineSetting;
	}
}
