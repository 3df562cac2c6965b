/*
 * Builds, from fixed values, a defender line setting with one animation pattern whose catch
 * animation number is 2, holding nine mover settings. Offsets and scales are set as each mover is
 * created and appended. Position numbers, animation names, directions and move durations are then
 * set through movers[0] to movers[8], so the block order decides every pairing. No mover in this
 * pattern is given GoroCatchPose; every mover except the second uses Crouth.
 */
using UnityEngine;

/// <summary>
/// Line setting.
/// </summary>
public class LineWorkBounder_2
{

	/// <summary>
	/// Gets the line setting.
	/// </summary>
	/// <returns>The line setting.</returns>
	public static GameDefenderMoveController._lineSetting GetLineSetting ()
	{
		// Result object; the code below adds one pattern to its animationPattern list.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting ();


		// DefenderPattern_2
{
	// Movers are added straight after this, relying on the constructor to create the list.
	GameDefenderMoveController._animationPattern defencePattern = new GameDefenderMoveController._animationPattern ();
	
	// Two, matching the class suffix; unlike the other builders here, no mover below is given
	// GoroCatchPose.
	defencePattern.catchAnimationNumber = 2;
	defencePattern.catchSoundShowTime = 0.5f;
	
	// defencePosition_1
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Offset 8.05 left and 72.9 down.
		defencePosition.relativePosition = new Vector3(-8.05f, -72.9f, 0.0f);
		defencePosition.scale = new Vector3(0.45999146f, 0.45999146f, 0.0f);
		
		// Becomes movers[0]: Crouth, FrontLeft, 0.5.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_2
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// The largest offset in this pattern, 78.1 right and 139.4 up.
		defencePosition.relativePosition = new Vector3(78.1f, 139.4f, 0.0f);
		defencePosition.scale = new Vector3(0.4850769f, 0.4850769f, 0.0f);
		
		// Becomes movers[1], the one mover with runAnimationName RunCatcher, plus CrouchCatcher,
		// BackRight and 0.5; it shares the longest duration with the first mover.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_3
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(44.7f, -75.5f, 0.0f);
		defencePosition.scale = new Vector3(0.5f, 0.5f, 0.0f);
		
		// Becomes movers[2]: Crouth, FrontLeft, 0.3.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_4
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-51.85f, 34.3f, 0.0f);
		defencePosition.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		
		// Becomes movers[3]: Crouth, FrontLeft, 0.2.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_5
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-54.8f, -31.2f, 0.0f);
		defencePosition.scale = new Vector3(0.41075134f, 0.41075134f, 0.0f);
		
		// Becomes movers[4]: Crouth, FrontRight, 0.3.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_6
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-12.15f, -49.1f, 0.0f);
		defencePosition.scale = new Vector3(0.39015198f, 0.39015198f, 0.0f);
		
		// Becomes movers[5]: Crouth, FrontRight, 0.2.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_7
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Movers seven to nine all sit at zero offset and each gets a 0.1 duration.
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.27999878f, 0.27999878f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_8
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.25f, 0.25f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_9
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		
		// Added last as movers[8]; writes through movers[i] below change these same objects, which
		// C# allows only because the mover type is a class.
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
	(defencePattern.movers [5]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [6]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [7]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [8]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [0]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [1]).direction = BaseAvatarAnimation.Direction.BackRight;
	(defencePattern.movers [2]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [3]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [4]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [5]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [6]).direction = BaseAvatarAnimation.Direction.FrontRight;
	(defencePattern.movers [7]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [8]).direction = BaseAvatarAnimation.Direction.FrontLeft;
	(defencePattern.movers [0]).moveDuration = 0.5f;
	(defencePattern.movers [1]).moveDuration = 0.5f;
	(defencePattern.movers [2]).moveDuration = 0.3f;
	(defencePattern.movers [3]).moveDuration = 0.2f;
	(defencePattern.movers [4]).moveDuration = 0.3f;
	(defencePattern.movers [5]).moveDuration = 0.2f;
	(defencePattern.movers [6]).moveDuration = 0.1f;
	(defencePattern.movers [7]).moveDuration = 0.1f;
	(defencePattern.movers [8]).moveDuration = 0.1f;
	
	// Attached after all per-index values are set; animation names are stored as enum member names
	// via ToString.
	lineSetting.animationPattern.Add (defencePattern);
}
		
		// Each call builds and returns new objects.
		return lineSetting;
	}
}
