/*
 * Builds the second nine-mover defender movement layout and returns it as a
 * GameDefenderMoveController._lineSetting. GetLineSetting fills one _animationPattern with movers
 * in order, sets slot numbers, animations, facings and move times, and wraps the pattern in the
 * line setting. Unlike its siblings, it also gives one mover a separate run animation, and its
 * catch sound time is shorter.
 */
using UnityEngine;

/// <summary>
/// The class holds no state; its static GetLineSetting builds fresh objects on every call.
/// </summary>
public class LineWorkFlyInfield_2 {

	/// <summary>
	/// The empty constructor is not needed, since GetLineSetting is static.
	/// </summary>
	public LineWorkFlyInfield_2() {
	}

	/// <summary>
	/// Returns one line setting holding exactly one pattern, tagged with catchAnimationNumber 2.
	/// </summary>
	public static GameDefenderMoveController._lineSetting GetLineSetting() {

		// Add is used on the movers and animationPattern lists without creating them here, so
		// these types' constructors are relied on to provide them.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting();
		GameDefenderMoveController._animationPattern animationPattern = new GameDefenderMoveController._animationPattern();

		animationPattern.catchAnimationNumber = 2;
		// At 0.35 this is lower than the 0.5 used in the other layouts, and it equals mover2's
		// move time below.
		animationPattern.catchSoundShowTime   = 0.35f;

		#region 移動パターンの作成

		// mover1 has the largest vertical offset in this layout, 87.95 downward on y.
		GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
		mover1.relativePosition = new Vector3(-16.15f,  -87.95f,  0f);
		mover1.scale            = new Vector3( 0.47152710f,  0.47152710f,  0f);
		animationPattern.movers.Add( mover1);

		GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
		// mover2 moves furthest, by 48 on x and 96.45 on y, and is the mover given the catch
		// animation.
		mover2.relativePosition = new Vector3(  48f,     96.45f,    0f);
		mover2.scale            = new Vector3(  0.48432922f,   0.48432922f,  0f); 
		animationPattern.movers.Add( mover2);

		GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
		mover3.relativePosition = new Vector3(  33f,  -72.2f, 0);
		mover3.scale            = new Vector3(  0.46063232f,   0.46063232f,  0f);
		animationPattern.movers.Add( mover3);

		GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
		mover4.relativePosition = new Vector3(  -47.85f, 38.3f, 0);
		mover4.scale            = new Vector3(  0.2999878f,   0.2999878f,  0f);
		animationPattern.movers.Add( mover4);

		GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
		mover5.relativePosition = new Vector3(  -41.75f,      -33f,     0);
		mover5.scale            = new Vector3(  0.41491700f,   0.41491700f,  0f);
		animationPattern.movers.Add( mover5);

		GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
		mover6.relativePosition = new Vector3(   -20.95f,     -47.05f,      0);
		mover6.scale            = new Vector3(   0.38925170f, 0.38925170f,  0f);
		animationPattern.movers.Add( mover6);

		GameDefenderMoveController._moverSetting mover7 = new GameDefenderMoveController._moverSetting();
		// Only mover7 and mover8 keep a zero offset in this layout.
		mover7.relativePosition = new Vector3(  0f,      0f,      0f);
		mover7.scale            = new Vector3(  0.27999878f,   0.27999878f,   0f);
		animationPattern.movers.Add( mover7);

		GameDefenderMoveController._moverSetting mover8 = new GameDefenderMoveController._moverSetting();
		mover8.relativePosition = new Vector3(  0f,      0f,      0f);
		mover8.scale            = new Vector3(  0.25f,   0.25f,   0f);
		animationPattern.movers.Add( mover8);

		GameDefenderMoveController._moverSetting mover9 = new GameDefenderMoveController._moverSetting();
		mover9.relativePosition = new Vector3(  -9.25f,      -38.9f,      0f);
		mover9.scale            = new Vector3(  0.33999634f,   0.33999634f,   0f);
		animationPattern.movers.Add( mover9);
		#endregion

		#region 移動設定
		// Slot numbers follow the order of Add, 1 to 9, so list index plus one equals
		// positionNumber.
		mover1.positionNumber = 1;
		mover2.positionNumber = 2;
		mover3.positionNumber = 3;
		mover4.positionNumber = 4;
		mover5.positionNumber = 5;
		mover6.positionNumber = 6;
		mover7.positionNumber = 7;
		mover8.positionNumber = 8;
		mover9.positionNumber = 9;

		// Only mover2 gets a runAnimationName, set to RunCatcher's name; the other movers keep the
		// field's default value.
		mover2.runAnimationName = PlayerAvatarAnimation.AnimationName.RunCatcher       .ToString();
		mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		// mover2 uses FlyCatchCatcher rather than the FlyCatchPose or DefenceStand used for that
		// role in the other layouts.
		mover2.animationName = PlayerAvatarAnimation.AnimationName.FlyCatchCatcher   .ToString();
		mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover4.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover6.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();

		mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		// mover2 faces BackLeft here; the other layouts turn their mover2 BackRight.
		mover2.direction = BaseAvatarAnimation.Direction.BackLeft;
		mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover6.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover8.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

		// Movers 1 and 2 take 0.35, the longest times here; movers 3 and 5 take 0.3, movers 4 and
		// 6 take 0.2, and the last three take 0.1.
		mover1.moveDuration = 0.35f;
		mover2.moveDuration =0.35f;
		mover3.moveDuration =0.3f;
		mover4.moveDuration =0.2f;
		mover5.moveDuration =0.3f;
		mover6.moveDuration =0.2f;
		mover7.moveDuration =0.1f;
		mover8.moveDuration =0.1f;
		mover9.moveDuration =0.1f;
		#endregion

		// 最後に作成した移動パターンを、移動設定にセットする
		lineSetting.animationPattern.Add( animationPattern);

		// The returned setting and everything inside it are new objects, not shared with other
		// calls.
		return lineSetting;

	}
}
