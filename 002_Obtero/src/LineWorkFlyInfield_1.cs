/*
 * Builds one fixed defender movement layout of nine movers and returns it as a
 * GameDefenderMoveController._lineSetting. GetLineSetting creates a single _animationPattern, adds
 * nine _moverSetting entries in order with offsets and scales, then gives each mover its slot
 * number, animation name, facing and move time, and finally wraps the pattern in the line setting.
 * The class stores nothing, so every call builds new objects.
 */
using UnityEngine;

/// <summary>
/// The class has no fields; all of its work is in the static GetLineSetting, and the other numbered
/// LineWorkFlyInfield classes follow the same shape with different data.
/// </summary>
public class LineWorkFlyInfield_1 {

	/// <summary>
	/// GetLineSetting is static, so this empty constructor is not needed to get a layout.
	/// </summary>
	public LineWorkFlyInfield_1() {
	}

	/// <summary>
	/// Returns a line setting whose animationPattern list holds exactly one pattern, tagged with
	/// catchAnimationNumber 1 and a catch sound time of 0.5.
	/// </summary>
	public static GameDefenderMoveController._lineSetting GetLineSetting() {

		// Add is called on the movers and animationPattern lists without creating them here, so
		// the constructors of these types are relied on to provide them.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting();
		GameDefenderMoveController._animationPattern animationPattern = new GameDefenderMoveController._animationPattern();

		// This number equals the class suffix, and in this layout mover1 is the one given the
		// catch pose.
		animationPattern.catchAnimationNumber = 1;
		animationPattern.catchSoundShowTime   = 0.5f;

		#region 移動パターンの作成

		// Movers are added in the order 1 to 9, so list index 0 to 8 lines up with positionNumber
		// minus one; keep that pairing if a mover is inserted or removed.
		GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
		mover1.relativePosition = new Vector3( 14.5f,  11.5f,  0f);
		// Every scale in this layout repeats one value in x and y and leaves z at 0.
		mover1.scale            = new Vector3( 0.44999695f,  0.44999695f,  0f);
		animationPattern.movers.Add( mover1);

		GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
		// mover2, mover7, mover8 and mover9 keep a zero offset, while the others shift by up to
		// 37.75 on x.
		mover2.relativePosition = new Vector3(  0f,     0f,    0f);
		mover2.scale            = new Vector3(  0.5f,   0.5f,  0f);
		animationPattern.movers.Add( mover2);

		GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
		mover3.relativePosition = new Vector3(  23.9f,  -17.6f, 0);
		mover3.scale            = new Vector3(  0.46998596f,   0.46998596f,  0f);
		animationPattern.movers.Add( mover3);

		GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
		mover4.relativePosition = new Vector3(  -37.75f, -2.1f, 0);
		mover4.scale            = new Vector3(  0.35998535f,   0.35998535f,  0f);
		animationPattern.movers.Add( mover4);

		GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
		mover5.relativePosition = new Vector3(  -13.5f,      -5f,     0);
		mover5.scale            = new Vector3(  0.36999512f,   0.36999512f,  0f);
		animationPattern.movers.Add( mover5);

		GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
		mover6.relativePosition = new Vector3(   14f,     -5f,      0);
		mover6.scale            = new Vector3(   0.2999878f,   0.2999878f,  0f);
		animationPattern.movers.Add( mover6);

		GameDefenderMoveController._moverSetting mover7 = new GameDefenderMoveController._moverSetting();
		mover7.relativePosition = new Vector3(  0f,      0f,      0f);
		mover7.scale            = new Vector3(  0.27999878f,   0.27999878f,  0f);
		animationPattern.movers.Add( mover7);

		GameDefenderMoveController._moverSetting mover8 = new GameDefenderMoveController._moverSetting();
		mover8.relativePosition = new Vector3(  0f,      0f,      0);
		mover8.scale            = new Vector3(  0.25f,   0.25f,  0f);
		animationPattern.movers.Add( mover8);

		GameDefenderMoveController._moverSetting mover9 = new GameDefenderMoveController._moverSetting();
		mover9.relativePosition = new Vector3(  0f,      0f,      0);
		mover9.scale            = new Vector3(  0.2999878f,   0.2999878f,  0f);
		animationPattern.movers.Add( mover9);
		#endregion

		#region 移動設定
		// These fields are set after the movers were added to the list, and each slot number 1 to
		// 9 is used once.
		mover1.positionNumber = 1;
		mover2.positionNumber = 2;
		mover3.positionNumber = 3;
		mover4.positionNumber = 4;
		mover5.positionNumber = 5;
		mover6.positionNumber = 6;
		mover7.positionNumber = 7;
		mover8.positionNumber = 8;
		mover9.positionNumber = 9;

		// Enum ToString stores the member name as text, so mover3 gets the string "Crouth";
		// renaming an enum member changes the stored name.
		mover1.animationName = PlayerAvatarAnimation.AnimationName.FlyCatchPose     .ToString();
		mover2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand     .ToString();
		mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover4.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover6.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();

		// mover2 is the only mover facing BackRight, matching its DefenceStand animation above.
		mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover2.direction = BaseAvatarAnimation.Direction.BackRight;
		mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover6.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover8.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

		// Durations run from 0.1 to 0.3: movers 1, 3, 5 and 6 take 0.3, mover4 takes 0.2 and the
		// other four take 0.1.
		mover1.moveDuration = 0.3f;
		mover2.moveDuration =0.1f;
		mover3.moveDuration =0.3f;
		mover4.moveDuration =0.2f;
		mover5.moveDuration =0.3f;
		mover6.moveDuration =0.3f;
		mover7.moveDuration =0.1f;
		mover8.moveDuration =0.1f;
		mover9.moveDuration =0.1f;
		#endregion

		// 最後に作成した移動パターンを、移動設定にセットする
		lineSetting.animationPattern.Add( animationPattern);

		// The caller gets the only reference to these newly built objects.
		return lineSetting;

	}
}
