/*
 * Builds a defender line setup as plain data: one animation pattern holding nine mover entries,
 * each with an offset, a uniform x/y scale, a pose name, a facing and a move duration. The entries
 * are first appended in order and then filled in field by field through their list index. That
 * means the order of the Add calls, the index and the positionNumber all have to agree. Each call
 * builds new objects, so nothing is shared between callers.
 */
using UnityEngine;
using _lineSetting = GameDefenderMoveController._lineSetting;
using _animationPattern = GameDefenderMoveController._animationPattern;
using _moverSetting = GameDefenderMoveController._moverSetting;

/// <summary>
/// Holds no fields; the static GetLineSetting does all the work, so no instance is needed to get a
/// setting.
/// </summary>
public class LineWorkBounder_4 {
	public LineWorkBounder_4(){}

	public static _lineSetting GetLineSetting() {
		_lineSetting lineSetting = new  _lineSetting();
		_animationPattern pattern1 = new _animationPattern();
		// The value 4 equals the positionNumber given to movers[3], which is also the only mover
		// posed with GoroCatchPose below.
		pattern1.catchAnimationNumber = 4;
		pattern1.catchSoundShowTime = 0.5f;
		// One variable is reused for every entry. Each new _moverSetting replaces the reference,
		// so entries already added keep their own values.
		_moverSetting mover;
		mover = new _moverSetting();
		// A zero offset gives this mover no relative shift. In this file every offset and every
		// scale has a z of 0.
		mover.relativePosition = new Vector3(0,0,0);
		mover.scale = new Vector3(0.4499969f,0.4499969f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(0,0,0);
		mover.scale = new Vector3(0.5f,0.5f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(58.7f,-46.5f,0);
		mover.scale = new Vector3(0.5f,0.5f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(-18.3f,-19.35f,0);
		mover.scale = new Vector3(0.3699951f,0.3699951f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(-53.85f,-13.7f,0);
		mover.scale = new Vector3(0.3999939f,0.3999939f,0);
		pattern1.movers.Add(mover);
		mover = new _moverSetting();
		mover.relativePosition = new Vector3(68f,8.05f,0);
		mover.scale = new Vector3(0.2999878f,0.2999878f,0);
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
		mover.relativePosition = new Vector3(-42.2f,-18.25f,0);
		mover.scale = new Vector3(0.3399963f,0.3399963f,0);
		pattern1.movers.Add(mover);

		// These indexed writes rely on all nine Add calls above having run first. positionNumber
		// runs from 1 to 9, so it is always the list index plus one.
		pattern1.movers[0].positionNumber = 1;
		pattern1.movers[1].positionNumber = 2;
		pattern1.movers[2].positionNumber = 3;
		pattern1.movers[3].positionNumber = 4;
		pattern1.movers[4].positionNumber = 5;
		pattern1.movers[5].positionNumber = 6;
		pattern1.movers[6].positionNumber = 7;
		pattern1.movers[7].positionNumber = 8;
		pattern1.movers[8].positionNumber = 9;

		// Enum ToString stores the member name as text, so renaming an AnimationName member
		// changes the string kept here.
		pattern1.movers[0].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[1].animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		pattern1.movers[2].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[3].animationName = PlayerAvatarAnimation.AnimationName.GoroCatchPose.ToString();
		pattern1.movers[4].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[5].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[6].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[7].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();
		pattern1.movers[8].animationName = PlayerAvatarAnimation.AnimationName.Crouth.ToString();

		// movers[1] is the only entry facing BackRight; every other entry faces FrontLeft or
		// FrontRight.
		pattern1.movers[0].direction = BaseAvatarAnimation.Direction.FrontLeft;
		pattern1.movers[1].direction = BaseAvatarAnimation.Direction.BackRight;
		pattern1.movers[2].direction = BaseAvatarAnimation.Direction.FrontLeft;
		pattern1.movers[3].direction = BaseAvatarAnimation.Direction.FrontLeft;
		pattern1.movers[4].direction = BaseAvatarAnimation.Direction.FrontRight;
		pattern1.movers[5].direction = BaseAvatarAnimation.Direction.FrontRight;
		pattern1.movers[6].direction = BaseAvatarAnimation.Direction.FrontRight;
		pattern1.movers[7].direction = BaseAvatarAnimation.Direction.FrontLeft;
		pattern1.movers[8].direction = BaseAvatarAnimation.Direction.FrontLeft;

		// Durations in this file range from 0.1 to 0.3, and movers[7] alone uses 0.2.
		pattern1.movers[0].moveDuration = 0.1f;
		pattern1.movers[1].moveDuration = 0.1f;
		pattern1.movers[2].moveDuration = 0.3f;
		pattern1.movers[3].moveDuration = 0.3f;
		pattern1.movers[4].moveDuration = 0.3f;
		pattern1.movers[5].moveDuration = 0.3f;
		pattern1.movers[6].moveDuration = 0.1f;
		pattern1.movers[7].moveDuration = 0.2f;
		pattern1.movers[8].moveDuration = 0.3f;
		// The pattern is added only after every mover field is set, so the returned setting
		// carries exactly one complete pattern.
		lineSetting.animationPattern.Add(pattern1);
		return lineSetting;
	}
}
