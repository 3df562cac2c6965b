/*
 * Builds, from constants alone, a defender line setting holding one animation pattern whose catch
 * animation number is 7. GetLineSetting creates the line setting and the pattern, then appends
 * nine mover settings in a fixed order. It then walks the movers list by index to give each mover
 * a position number, animation name, facing direction and move duration. Because those values are
 * applied by list index, the order of the nine blocks decides which offset and scale pair with
 * which animation and timing. Each call builds new objects rather than handing back a shared
 * instance.
 */
using UnityEngine;

/// <summary>
/// Line setting.
/// </summary>
public class LineWorkBackHome_7
{

	/// <summary>
	/// Gets the line setting.
	/// </summary>
	/// <returns>The line setting.</returns>
	public static GameDefenderMoveController._lineSetting GetLineSetting ()
	{
		// Container handed back to the caller; this method puts one animation pattern into its
		// animationPattern list.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting ();


		// DefenderPattern_7
{
	// Movers are added right after construction, so this code relies on the pattern's constructor
	// having created the movers list.
	GameDefenderMoveController._animationPattern defencePattern = new GameDefenderMoveController._animationPattern ();
	
	// Seven, matching the class suffix; the one mover given GoroCatchPose below is also the
	// seventh, at index 6.
	defencePattern.catchAnimationNumber = 7;
	defencePattern.catchSoundShowTime = 0.5f;
	
	// defencePosition_1
	{
		// Each block works in its own nested scope, which lets every block reuse the local name
		// defencePosition.
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Zero offset; the ninth mover also sits at zero and differs only in scale and later
		// settings.
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.44999695f, 0.44999695f, 0.0f);
		
		// Added first, so it becomes movers[0] and later gets positionNumber 1, Crouth, FrontLeft
		// and a 0.1 move duration.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_2
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(16.0f, 56.0f, 0.0f);
		defencePosition.scale = new Vector3(0.5f, 0.5f, 0.0f);
		
		// Becomes movers[1], the only mover here given a runAnimationName (RunCatcher), along with
		// CrouchCatcher, BackRight and 0.4.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_3
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(24.8f, -20.75f, 0.0f);
		defencePosition.scale = new Vector3(0.47999573f, 0.47999573f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_4
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-25.15f, 22.65f, 0.0f);
		defencePosition.scale = new Vector3(0.34999084f, 0.34999084f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_5
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-42.15f, -0.75f, 0.0f);
		defencePosition.scale = new Vector3(0.37998962f, 0.37998962f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_6
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-71.65f, 25.9f, 0.0f);
		defencePosition.scale = new Vector3(0.2899933f, 0.2899933f, 0.0f);
		
		// As movers[5] it gets RunGloveLeftPose, BackLeft and 0.65, the longest move duration in
		// this pattern.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_7
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// The furthest offset in the pattern, -104.15 on x, paired with the smallest scale, 0.25,
		// which the eighth mover shares.
		defencePosition.relativePosition = new Vector3(-104.15f, 36.05f, 0.0f);
		defencePosition.scale = new Vector3(0.25f, 0.25f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_8
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-54.6f, 6.2f, 0.0f);
		defencePosition.scale = new Vector3(0.25f, 0.25f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_9
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		
		// Added last as movers[8]; the index assignments that follow reach movers[8], so dropping
		// any block makes the List indexer throw ArgumentOutOfRangeException.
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
	(defencePattern.movers [3]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [4]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [5]).animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString ();
	(defencePattern.movers [6]).animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString ();
	(defencePattern.movers [7]).animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString ();
	(defencePattern.movers [8]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [0]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [1]).direction = BaseAvatarAnimation.Direction.BackRight;
	(defencePattern.movers [2]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [3]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [4]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [5]).direction = BaseAvatarAnimation.Direction.BackLeft;
	(defencePattern.movers [6]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [7]).direction = BaseAvatarAnimation.Direction.BackLeft;
	(defencePattern.movers [8]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [0]).moveDuration = 0.1f;
	(defencePattern.movers [1]).moveDuration = 0.4f;
	(defencePattern.movers [2]).moveDuration = 0.35f;
	(defencePattern.movers [3]).moveDuration = 0.4f;
	(defencePattern.movers [4]).moveDuration = 0.35f;
	(defencePattern.movers [5]).moveDuration = 0.65f;
	(defencePattern.movers [6]).moveDuration = 0.6f;
	(defencePattern.movers [7]).moveDuration = 0.3f;
	(defencePattern.movers [8]).moveDuration = 0.1f;
	
	// Attached after every index assignment; animation names are stored as enum member names
	// through ToString, so renaming an AnimationName member changes these strings.
	lineSetting.animationPattern.Add (defencePattern);
}
		
		// Returned without any checks, with mover list order matching position numbers 1 to 9.
		return lineSetting;
	}
}
