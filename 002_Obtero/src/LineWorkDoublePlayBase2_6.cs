/*
 * Creates a defender line setting whose one animation pattern holds nine movers and puts the catch
 * on mover 6. Movers are built with offset and scale and appended in order 1 to 9. Position
 * numbers, animation names, directions and move durations are then set in grouped passes. Setting
 * fields after Add changes the pattern's contents only if each attackerN is the same object as its
 * list entry, true when the mover setting type is a class, and each call builds its objects anew.
 */
using UnityEngine;
using static PlayerAvatarAnimation;

public class LineWorkDoublePlayBase2_6
{
	public static GameDefenderMoveController._lineSetting GetLineSetting()
	{
		var lineSetting = new GameDefenderMoveController._lineSetting();
		var animationPattern = new GameDefenderMoveController._animationPattern();
		// Equals attacker6's positionNumber; attacker6 is the mover posed with GoroCatchPose.
		animationPattern.catchAnimationNumber = 6;
		// Set to 0.5, while the longest moveDuration below is 0.3.
		animationPattern.catchSoundShowTime = 0.5f;
		var attacker1 = new GameDefenderMoveController._moverSetting();
		attacker1.relativePosition = new Vector3(0f, 0f, 0f);
		attacker1.scale = new Vector3(0.44999695f, 0.44999695f, 0f);
		animationPattern.movers.Add(attacker1);
		var attacker2 = new GameDefenderMoveController._moverSetting();
		attacker2.relativePosition = new Vector3(0f, 0f, 0f);
		attacker2.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker2);
		var attacker3 = new GameDefenderMoveController._moverSetting();
		attacker3.relativePosition = new Vector3(54.7f, -73f, 0f);
		attacker3.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker3);
		var attacker4 = new GameDefenderMoveController._moverSetting();
		attacker4.relativePosition = new Vector3(-68f, 48f, 0f);
		attacker4.scale = new Vector3(0.31f, 0.31f, 0f);
		animationPattern.movers.Add(attacker4);
		var attacker5 = new GameDefenderMoveController._moverSetting();
		// Movers 3 to 7 carry non-zero offsets, while movers 1, 2, 8 and 9 stay at the origin; z
		// is 0 throughout.
		attacker5.relativePosition = new Vector3(36.3f, 11.95f, 0f);
		attacker5.scale = new Vector3(0.35998535f, 0.35998535f, 0f);
		animationPattern.movers.Add(attacker5);
		var attacker6 = new GameDefenderMoveController._moverSetting();
		attacker6.relativePosition = new Vector3(-28.5f, -54.6f, 0f);
		attacker6.scale = new Vector3(0.37998962f, 0.37998962f, 0f);
		animationPattern.movers.Add(attacker6);
		var attacker7 = new GameDefenderMoveController._moverSetting();
		attacker7.relativePosition = new Vector3(58.1f, -20.9f, 0f);
		attacker7.scale = new Vector3(0.2899933f, 0.2899933f, 0f);
		animationPattern.movers.Add(attacker7);
		var attacker8 = new GameDefenderMoveController._moverSetting();
		attacker8.relativePosition = new Vector3(0f, 0f, 0f);
		attacker8.scale = new Vector3(0.25f, 0.25f, 0f);
		animationPattern.movers.Add(attacker8);
		var attacker9 = new GameDefenderMoveController._moverSetting();
		attacker9.relativePosition = new Vector3(0, 0, 0);
		attacker9.scale = new Vector3(0.2999878f, 0.2999878f, 0.0f);
		animationPattern.movers.Add(attacker9);
		// Numbers match the Add order, so the mover at index i gets i + 1.
		attacker1.positionNumber = 1;
		attacker2.positionNumber = 2;
		attacker3.positionNumber = 3;
		attacker4.positionNumber = 4;
		attacker5.positionNumber = 5;
		attacker6.positionNumber = 6;
		attacker7.positionNumber = 7;
		attacker8.positionNumber = 8;
		attacker9.positionNumber = 9;
		attacker1.animationName = AnimationName.Crouth.ToString ();
		attacker2.animationName = AnimationName.DefenceStand.ToString ();
		attacker3.animationName = AnimationName.Crouth.ToString ();
		attacker4.animationName = AnimationName.Crouth.ToString ();
		attacker5.animationName = AnimationName.Crouth.ToString ();
		// attacker6 takes GoroCatchPose and attacker2 DefenceStand; every other mover uses Crouth.
		attacker6.animationName = AnimationName.GoroCatchPose.ToString ();
		attacker7.animationName = AnimationName.Crouth.ToString ();
		attacker8.animationName = AnimationName.Crouth.ToString ();
		attacker9.animationName = AnimationName.Crouth.ToString ();
		attacker1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// attacker2 is the sole BackRight mover, and movers 5, 6 and 7 face FrontRight.
		attacker2.direction = BaseAvatarAnimation.Direction.BackRight;
		attacker3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker5.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker6.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker7.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker8.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker9.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker1.moveDuration = 0.1f;
		attacker2.moveDuration = 0.1f;
		attacker3.moveDuration = 0.3f;
		attacker4.moveDuration = 0.3f;
		// attacker5 is the only mover at 0.25; the others take 0.1, 0.2 or 0.3, with 0.3 for
		// movers 3, 4, 6 and 7.
		attacker5.moveDuration = 0.25f;
		attacker6.moveDuration = 0.3f;
		attacker7.moveDuration = 0.3f;
		attacker8.moveDuration = 0.2f;
		attacker9.moveDuration = 0.1f;
		// Attaches the finished pattern; it is the only pattern this method adds.
		lineSetting.animationPattern.Add (animationPattern);
		return lineSetting;
	}
}
