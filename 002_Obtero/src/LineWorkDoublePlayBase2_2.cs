/*
 * Creates a line setup with one animation pattern of nine movers, each given an offset, a scale, a
 * pose, a facing and a move duration. The second mover alone also receives a run animation and a
 * catcher crouch pose. All movers are appended before any indexed setting is made, so the Add
 * order fixes which mover each index names. Each call returns a newly built setting.
 */
using UnityEngine;
using _lineSetting = GameDefenderMoveController._lineSetting;
using _animationPattern = GameDefenderMoveController._animationPattern;
using _moverSetting = GameDefenderMoveController._moverSetting;

/// <summary>
/// Stateless; only the static GetLineSetting is used to obtain a setting.
/// </summary>
public class LineWorkDoublePlayBase2_2 {
	public LineWorkDoublePlayBase2_2(){}

	public static _lineSetting GetLineSetting() {
		_lineSetting lineSetting = new  _lineSetting();
		_animationPattern pattern1 = new _animationPattern();
		// The value 2 equals the positionNumber of movers[1], the mover given CrouchCatcher and
		// RunCatcher below.
		pattern1.catchAnimationNumber = 2;
		pattern1.catchSoundShowTime = 0.5f;
		// One variable holds each new entry in turn; replacing it does not alter entries already
		// added.
		_moverSetting mover;
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(-8.05f,-72.9f,0);
		mover.scale = new Vector3(0.4599915f,0.4599915f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		// movers[1] carries the largest offset, (78.1, 139.4). movers[5] is the only one with a
		// nonzero z, 15.
		mover.relativePosition = new Vector3(78.1f,139.4f,0);
		mover.scale = new Vector3(0.4850769f,0.4850769f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(54.7f,-73f,0);
		mover.scale = new Vector3(0.5f,0.5f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(-18.15f,11.65f,0);
		mover.scale = new Vector3(0.3499908f,0.3499908f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(-54.8f,-31.2f,0);
		mover.scale = new Vector3(0.41075134f,0.41075134f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(90,13,15);
		mover.scale = new Vector3(0.31f,0.31f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(0,0,0);
		mover.scale = new Vector3(0.2799988f,0.2799988f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(0,0,0);
		mover.scale = new Vector3(0.25f,0.25f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(0,0,0);
		mover.scale = new Vector3(0.2999878f,0.2999878f,0);
		pattern1.movers.Add(mover);

		// Requires the nine Add calls above; positionNumber is always the list index plus one.
		pattern1.movers[0].positionNumber = 1;
		pattern1.movers[1].positionNumber = 2;
		pattern1.movers[2].positionNumber = 3;
		pattern1.movers[3].positionNumber = 4;
		pattern1.movers[4].positionNumber = 5;
		pattern1.movers[5].positionNumber = 6;
		pattern1.movers[6].positionNumber = 7;
		pattern1.movers[7].positionNumber = 8;
		pattern1.movers[8].positionNumber = 9;
		// Only movers[1] is given a runAnimationName; the others keep the default value of that
		// field. This line writes its own field, so it could sit anywhere after the Add calls.
		pattern1.movers[1].runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher.ToString();

		// Enum ToString stores each member's declared name as text.
		pattern1.movers[0].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[1].animationName = PlayerAvatarAnimation.AnimationName.CrouchCatcher.ToString();
		pattern1.movers[2].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[3].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[4].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[5].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[6].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[7].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[8].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();

		// movers[1] alone faces BackRight; every other entry faces FrontLeft or FrontRight.
		pattern1.movers[0].direction = BaseAvatarAnimation.Direction.FrontLeft;
		pattern1.movers[1].direction = BaseAvatarAnimation.Direction.BackRight;
		pattern1.movers[2].direction = BaseAvatarAnimation.Direction.FrontLeft;
		pattern1.movers[3].direction = BaseAvatarAnimation.Direction.FrontLeft;
		pattern1.movers[4].direction = BaseAvatarAnimation.Direction.FrontRight;
		pattern1.movers[5].direction = BaseAvatarAnimation.Direction.FrontRight;
		pattern1.movers[6].direction = BaseAvatarAnimation.Direction.FrontRight;
		pattern1.movers[7].direction = BaseAvatarAnimation.Direction.FrontLeft;
		pattern1.movers[8].direction = BaseAvatarAnimation.Direction.FrontLeft;

		// Durations fall from 0.5 and 0.4 for the first two movers to 0.1 for the last three.
		pattern1.movers[0].moveDuration = 0.5f;
		pattern1.movers[1].moveDuration = 0.4f;
		pattern1.movers[2].moveDuration = 0.3f;
		pattern1.movers[3].moveDuration = 0.2f;
		pattern1.movers[4].moveDuration = 0.3f;
		pattern1.movers[5].moveDuration = 0.3f;
		pattern1.movers[6].moveDuration = 0.1f;
		pattern1.movers[7].moveDuration = 0.1f;
		pattern1.movers[8].moveDuration = 0.1f;
		// Added last so the returned setting holds one fully configured pattern.
		lineSetting.animationPattern.Add(pattern1);
		return lineSetting;
	}
}
