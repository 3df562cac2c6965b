/*
 * Builds a defender line setting with one animation pattern whose catch animation number is 1,
 * filled with nine mover settings in a fixed order. Each mover first gets an offset and a scale in
 * its own block. Position numbers, animation names, directions and durations are then assigned
 * through list indexes 0 to 8. Unlike the patterns that give mover 2 a RunCatcher run animation,
 * this one sets no runAnimationName on any mover. Instead it gives mover 2 DefenceStand and mover
 * 1 GoroCatchPose.
 */
using UnityEngine;

/// <summary>
/// Line setting.
/// </summary>
public class LineWorkBounder_1
{

	/// <summary>
	/// Gets the line setting.
	/// </summary>
	/// <returns>The line setting.</returns>
	public static GameDefenderMoveController._lineSetting GetLineSetting ()
	{
		// The single pattern built below is added to this object's animationPattern list.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting ();


		// DefenderPattern_1
{
	// The movers list is used at once, so the constructor must have created it.
	GameDefenderMoveController._animationPattern defencePattern = new GameDefenderMoveController._animationPattern ();
	
	// One, matching the class suffix; GoroCatchPose goes to the first mover, index 0.
	defencePattern.catchAnimationNumber = 1;
	defencePattern.catchSoundShowTime = 0.5f;
	
	// defencePosition_1
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// The only nonzero offset among the first two movers, 5 left and 12 down.
		defencePosition.relativePosition = new Vector3(-5.0f, -12.0f, 0.0f);
		defencePosition.scale = new Vector3(0.44999695f, 0.44999695f, 0.0f);
		
		// Becomes movers[0]: positionNumber 1, GoroCatchPose, FrontLeft and 0.35, the longest move
		// duration in this pattern.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_2
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(0.0f, 0.0f, 0.0f);
		defencePosition.scale = new Vector3(0.5f, 0.5f, 0.0f);
		
		// Becomes movers[1]: DefenceStand, BackRight, 0.1, with no runAnimationName set.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_3
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// Offset 58.7 right and 46.5 down, at the same 0.5 scale as the second mover.
		defencePosition.relativePosition = new Vector3(58.7f, -46.5f, 0.0f);
		defencePosition.scale = new Vector3(0.5f, 0.5f, 0.0f);
		
		// Becomes movers[2]: Crouth, FrontLeft, 0.3.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_4
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-18.15f, 11.65f, 0.0f);
		defencePosition.scale = new Vector3(0.34999084f, 0.34999084f, 0.0f);
		
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_5
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(-53.85f, -13.7f, 0.0f);
		defencePosition.scale = new Vector3(0.3999939f, 0.3999939f, 0.0f);
		
		// Becomes movers[4]: Crouth, FrontRight, 0.3.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_6
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		defencePosition.relativePosition = new Vector3(39.0f, 13.0f, 0.0f);
		defencePosition.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		
		// Becomes movers[5]: Crouth, FrontRight, 0.2.
		defencePattern.movers.Add (defencePosition);
	}
	
	// defencePosition_7
	{
		GameDefenderMoveController._moverSetting defencePosition = new GameDefenderMoveController._moverSetting ();
		
		// The last three movers all sit at zero offset and differ only in scale and facing.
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
		
		// Added last as movers[8]; the assignments below reach index 8, so every block must stay
		// for them to run without ArgumentOutOfRangeException.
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
	(defencePattern.movers [0]).animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString ();
	(defencePattern.movers [1]).animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString ();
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
	(defencePattern.movers [0]).moveDuration = 0.35f;
	(defencePattern.movers [1]).moveDuration = 0.1f;
	(defencePattern.movers [2]).moveDuration = 0.3f;
	(defencePattern.movers [3]).moveDuration = 0.2f;
	(defencePattern.movers [4]).moveDuration = 0.3f;
	(defencePattern.movers [5]).moveDuration = 0.2f;
	(defencePattern.movers [6]).moveDuration = 0.1f;
	(defencePattern.movers [7]).moveDuration = 0.1f;
	(defencePattern.movers [8]).moveDuration = 0.1f;
	
	// Attached once its movers are fully set; this is the only pattern this method adds.
	lineSetting.animationPattern.Add (defencePattern);
}
		
		// A new line setting is returned on every call.
		return lineSetting;
	}
}
