/*
 * Builds a defender line setting with one animation pattern whose catch animation number is 3,
 * filled with nine mover settings from constants. Each block creates a mover with an offset and a
 * scale and appends it. Afterwards, the code assigns position numbers, animation names, directions
 * and durations by list index 0 to 8. This pattern gives mover 2 DefenceStand with no
 * runAnimationName and gives GoroCatchPose to mover 3. Five of the nine movers keep a zero offset.
 */
using UnityEngine;

/// <summary>
/// Line setting.
/// </summary>
public class LineWorkBounder_3
{

	/// <summary>
	/// Gets the line setting.
	/// </summary>
	/// <returns>The line setting.</returns>
	public static GameDefenderMoveController._lineSetting GetLineSetting ()
	{
		// This method adds one pattern to the result's animationPattern list.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting ();


		// DefenderPattern_3
{
	// The movers list is filled immediately, so it must already exist after construction.
	GameDefenderMoveController._animationPattern defencePattern = new GameDefenderMoveController._animationPattern ();
	
	// Three, matching the class suffix; GoroCatchPose goes to the third mover, index 2.
	defencePattern.catchAnimationNumber = 3;
	defencePattern.catchSoundShowTime = 0.5f;
	
	// defencePosition_1
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.44999695f, 0.44999695f, 0.0f);
		
		// Becomes movers[0]: Crouth, FrontLeft, 0.1.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_2
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.5f, 0.5f, 0.0f);
		
		// Becomes movers[1]: DefenceStand, BackRight, 0.1, with no runAnimationName assigned.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_3
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Small offset, 10.1 left and 5.5 down, at scale 0.5.
		defencePosition.relativePosition = new Vector3(-10.1f, -5.5f, 0.0f);
		defencePosition.scale = new Vector3(0.5f, 0.5f, 0.0f);
		
		// As movers[2] it gets GoroCatchPose, FrontLeft and 0.35, the longest move duration in
		// this pattern.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_4
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-18.15f, 11.65f, 0.0f);
		defencePosition.scale = new Vector3(0.34999084f, 0.34999084f, 0.0f);
		
		// Becomes movers[3]: Crouth, FrontLeft, 0.3.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_5
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-53.85f, -13.7f, 0.0f);
		defencePosition.scale = new Vector3(0.3999939f, 0.3999939f, 0.0f);
		
		// Becomes movers[4]: Crouth, FrontRight, 0.2.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_6
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		
		// Becomes movers[5]: Crouth, FrontRight, 0.2.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_7
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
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
		
		// The only nonzero offset after the fifth mover, 29.75 right and 61.55 down.
		defencePosition.relativePosition = new Vector3(29.75f, -61.55f, 0.0f);
		defencePosition.scale = new Vector3(0.34999084f, 0.34999084f, 0.0f);
		
		// Added last as movers[8], receiving Crouth, FrontLeft and 0.3; the index assignments need
		// all nine blocks present.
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
	(defencePattern.movers [0]).animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString ();
	(defencePattern.movers [1]).animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString ();
	(defencePattern.movers [2]).animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString ();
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
	(defencePattern.movers [0]).moveDuration = 0.1f;
	(defencePattern.movers [1]).moveDuration = 0.1f;
	(defencePattern.movers [2]).moveDuration = 0.35f;
	(defencePattern.movers [3]).moveDuration = 0.3f;
	(defencePattern.movers [4]).moveDuration = 0.2f;
	(defencePattern.movers [5]).moveDuration = 0.2f;
	(defencePattern.movers [6]).moveDuration = 0.1f;
	(defencePattern.movers [7]).moveDuration = 0.1f;
	(defencePattern.movers [8]).moveDuration = 0.3f;
	
	// Attached after every mover is configured; this is the single pattern added here.
	lineSetting.animationPattern.Add (defencePattern);
}
		
		// A newly built line setting is returned on each call.
		return lineSetting;
	}
}
