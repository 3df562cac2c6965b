/*
 * Returns a newly built defender line setting whose single animation pattern places nine movers
 * and sets the catch on mover 4. Each mover is constructed with its offset and scale and added to
 * the pattern in order 1 to 9. Position number, animation name, direction and move duration are
 * assigned afterwards, in blocks grouped by property. Assigning after Add affects the stored
 * movers only if attackerN and the list entry are the same object, as with a class type.
 */
using UnityEngine;
using static PlayerAvatarAnimation;

public class LineWorkDoublePlayBase2_4
{
	public static GameDefenderMoveController._lineSetting GetLineSetting()
	{
		var lineSetting = new GameDefenderMoveController._lineSetting();
		var animationPattern = new GameDefenderMoveController._animationPattern();
		// Equals attacker4's positionNumber; attacker4 is the one mover posed with GoroCatchPose
		// in this pattern.
		animationPattern.catchAnimationNumber = 4;
		// No moveDuration below exceeds 0.3, so this 0.5 value is larger than every move duration
		// in the pattern.
		animationPattern.catchSoundShowTime = 0.5f;
		var attacker1 = new GameDefenderMoveController._moverSetting();
		attacker1.relativePosition = new Vector3(0, 0, 0);
		attacker1.scale = new Vector3(0.44999695f, 0.44999695f, 0f);
		animationPattern.movers.Add(attacker1);
		var attacker2 = new GameDefenderMoveController._moverSetting();
		attacker2.relativePosition = new Vector3(0, 0, 0);
		attacker2.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker2);
		var attacker3 = new GameDefenderMoveController._moverSetting();
		// Only movers 1, 2, 7 and 8 have a zero offset; attacker3 sits furthest down at y -73.
		attacker3.relativePosition = new Vector3(54.7f, -73, 0);
		attacker3.scale = new Vector3(0.5f, 0.5f, 0f);
		animationPattern.movers.Add(attacker3);
		var attacker4 = new GameDefenderMoveController._moverSetting();
		attacker4.relativePosition = new Vector3(-18.3f, -19.35f, 0);
		attacker4.scale = new Vector3(0.36999512f, 0.36999512f, 0f);
		animationPattern.movers.Add(attacker4);
		var attacker5 = new GameDefenderMoveController._moverSetting();
		attacker5.relativePosition = new Vector3(-53.85f, -13.7f, 0);
		attacker5.scale = new Vector3(0.3999939f, 0.3999939f, 0f);
		animationPattern.movers.Add(attacker5);
		var attacker6 = new GameDefenderMoveController._moverSetting();
		// The one offset in this pattern with a non-zero z, 15; every other mover keeps z at 0.
		attacker6.relativePosition = new Vector3(90f, 13f, 15f);
		attacker6.scale = new Vector3(0.31f, 0.31f, 0f);
		animationPattern.movers.Add(attacker6);
		var attacker7 = new GameDefenderMoveController._moverSetting();
		attacker7.relativePosition = new Vector3(0f, 0f, 0f);
		attacker7.scale = new Vector3(0.27999878f, 0.27999878f, 0f);
		animationPattern.movers.Add(attacker7);
		var attacker8 = new GameDefenderMoveController._moverSetting();
		attacker8.relativePosition = new Vector3(0f, 0f, 0f);
		attacker8.scale = new Vector3(0.25f, 0.25f, 0f);
		animationPattern.movers.Add(attacker8);
		var attacker9 = new GameDefenderMoveController._moverSetting();
		attacker9.relativePosition = new Vector3(-42.2f, -18.25f, 0f);
		attacker9.scale = new Vector3(0.33999634f, 0.33999634f, 0f);
		animationPattern.movers.Add(attacker9);
		// Position numbers match insertion order, index 0 holding number 1 through index 8 holding
		// 9.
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
		// attacker4 receives GoroCatchPose while attacker2 receives DefenceStand; all other movers
		// use Crouth.
		attacker4.animationName = AnimationName.GoroCatchPose.ToString ();
		attacker5.animationName = AnimationName.Crouth.ToString ();
		attacker6.animationName = AnimationName.Crouth.ToString ();
		attacker7.animationName = AnimationName.Crouth.ToString ();
		attacker8.animationName = AnimationName.Crouth.ToString ();
		attacker9.animationName = AnimationName.Crouth.ToString ();
		attacker1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// Only attacker2 is given BackRight; the others face FrontLeft or FrontRight.
		attacker2.direction = BaseAvatarAnimation.Direction.BackRight;
		attacker3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker5.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker6.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker7.direction = BaseAvatarAnimation.Direction.FrontRight;
		attacker8.direction = BaseAvatarAnimation.Direction.FrontLeft;
		attacker9.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// Durations here are 0.1, 0.2 or 0.3; movers 3 through 6 and 9 take the longest, 0.3.
		attacker1.moveDuration = 0.1f;
		attacker2.moveDuration = 0.1f;
		attacker3.moveDuration = 0.3f;
		attacker4.moveDuration = 0.3f;
		attacker5.moveDuration = 0.3f;
		attacker6.moveDuration = 0.3f;
		attacker7.moveDuration = 0.1f;
		attacker8.moveDuration = 0.2f;
		attacker9.moveDuration = 0.3f;
		// Attached last, after every mover field is set; this is the only pattern the method adds.
		lineSetting.animationPattern.Add (animationPattern);
		return lineSetting;
	}
}
