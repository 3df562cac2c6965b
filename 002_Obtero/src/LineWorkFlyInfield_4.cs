/*
 * Builds the fourth nine-mover defender movement layout and returns it as a
 * GameDefenderMoveController._lineSetting. GetLineSetting fills a single _animationPattern with
 * movers in order, then sets each mover's slot number, animation, facing and move time, and adds
 * the pattern to a new line setting. Here mover4 is given the catch pose, and mover8 is the only
 * mover in these layouts with a nonzero offset and FrontRight facing.
 */
using UnityEngine;

/// <summary>
/// The class keeps no fields; its static method builds fresh objects on every call.
/// </summary>
public class LineWorkFlyInfield_4 {

	/// <summary>
	/// The constructor is empty and is not needed to call the static GetLineSetting.
	/// </summary>
	public LineWorkFlyInfield_4() {
	}

	/// <summary>
	/// Returns a line setting holding exactly one pattern, with catchAnimationNumber 4 and a catch
	/// sound time of 0.5.
	/// </summary>
	public static GameDefenderMoveController._lineSetting GetLineSetting() {

		// Add is called on the movers and animationPattern lists without creating them in this
		// method, so these types' constructors are relied on to provide them.
		GameDefenderMoveController._lineSetting lineSetting = new GameDefenderMoveController._lineSetting();
		GameDefenderMoveController._animationPattern animationPattern = new GameDefenderMoveController._animationPattern();

		animationPattern.catchAnimationNumber = 4;
		animationPattern.catchSoundShowTime   = 0.5f;

		#region 移動パターンの作成

		// Only mover1, mover2 and mover7 keep a zero offset in this layout.
		GameDefenderMoveController._moverSetting mover1 = new GameDefenderMoveController._moverSetting();
		mover1.relativePosition = new Vector3(  0f,  0f,  0f);
		mover1.scale            = new Vector3(  0.44999695f,  0.44999695f,  0f);
		animationPattern.movers.Add( mover1);

		GameDefenderMoveController._moverSetting mover2 = new GameDefenderMoveController._moverSetting();
		mover2.relativePosition = new Vector3(  0f, 0f, 0f);
		mover2.scale            = new Vector3(  0.50f,   0.50f,  0f);
		animationPattern.movers.Add( mover2);

		GameDefenderMoveController._moverSetting mover3 = new GameDefenderMoveController._moverSetting();
		// mover3 moves furthest, by 58.7 on x and 46.5 down on y, and uses the same 0.5 scale as
		// mover2.
		mover3.relativePosition = new Vector3(  58.7f,  -46.50f, 0);
		mover3.scale            = new Vector3(  0.50f,   0.50f,  0f);
		animationPattern.movers.Add( mover3);

		GameDefenderMoveController._moverSetting mover4 = new GameDefenderMoveController._moverSetting();
		// mover4 takes the catch pose from an offset of -10.9 on x and 11.5 on y.
		mover4.relativePosition = new Vector3(  -10.9f, 11.5f, 0);
		mover4.scale            = new Vector3(  0.36999512f,   0.36999512f,  0f); 
		animationPattern.movers.Add( mover4);

		GameDefenderMoveController._moverSetting mover5 = new GameDefenderMoveController._moverSetting();
		mover5.relativePosition = new Vector3(  -15.25f,      3.3f,     0);
		mover5.scale            = new Vector3(  0.3999939f,   0.3999939f,  0f);
		animationPattern.movers.Add( mover5);

		GameDefenderMoveController._moverSetting mover6 = new GameDefenderMoveController._moverSetting();
		mover6.relativePosition = new Vector3(   18f,     5f,      0);
		mover6.scale            = new Vector3(   0.2999878f,   0.2999878f,  0f); 
		animationPattern.movers.Add( mover6);

		GameDefenderMoveController._moverSetting mover7 = new GameDefenderMoveController._moverSetting();
		mover7.relativePosition = new Vector3(  0f,      0f,      0f);
		mover7.scale            = new Vector3(  0.27999878f,   0.27999878f,  0f);
		animationPattern.movers.Add( mover7);

		GameDefenderMoveController._moverSetting mover8 = new GameDefenderMoveController._moverSetting();
		// mover8 has a real offset here, where most other layouts leave it at zero.
		mover8.relativePosition = new Vector3(  17.5f,      -39.9f,      0);
		mover8.scale            = new Vector3(  0.27999878f,   0.27999878f,  0f);
		animationPattern.movers.Add( mover8);

		GameDefenderMoveController._moverSetting mover9 = new GameDefenderMoveController._moverSetting();
		mover9.relativePosition = new Vector3(  -36.2f,      -23.9f,      0);
		mover9.scale            = new Vector3(  0.33999634f,   0.33999634f,  0f);
		animationPattern.movers.Add( mover9);
		#endregion

		#region 移動設定
		// Each slot number from 1 to 9 is used once, in the same order as Add.
		mover1.positionNumber = 1;
		mover2.positionNumber = 2;
		mover3.positionNumber = 3;
		mover4.positionNumber = 4;
		mover5.positionNumber = 5;
		mover6.positionNumber = 6;
		mover7.positionNumber = 7;
		mover8.positionNumber = 8;
		mover9.positionNumber = 9;

		// Enum ToString stores the member name as text, so renaming an enum member changes these
		// strings.
		mover1.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand     .ToString();
		mover3.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		// mover4 is the only mover given FlyCatchPose in this layout.
		mover4.animationName = PlayerAvatarAnimation.AnimationName.FlyCatchPose     .ToString(); 
		mover5.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover6.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover7.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover8.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();
		mover9.animationName = PlayerAvatarAnimation.AnimationName.Crouth           .ToString();

		// mover2 alone faces BackRight; movers 5 to 8 face FrontRight and the rest FrontLeft.
		mover1.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover2.direction = BaseAvatarAnimation.Direction.BackRight;
		mover3.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover4.direction = BaseAvatarAnimation.Direction.FrontLeft;
		mover5.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover6.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover7.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover8.direction = BaseAvatarAnimation.Direction.FrontRight;
		mover9.direction = BaseAvatarAnimation.Direction.FrontLeft;

		// Movers 3, 4, 5 and 9 take 0.3, mover6 takes 0.2, and movers 1, 2, 7 and 8 take 0.1.
		mover1.moveDuration = 0.1f;
		mover2.moveDuration =0.1f;
		mover3.moveDuration =0.3f;
		mover4.moveDuration =0.3f;
		mover5.moveDuration =0.3f;
		mover6.moveDuration =0.2f;
		mover7.moveDuration =0.1f;
		mover8.moveDuration =0.1f;
		mover9.moveDuration =0.3f;
		#endregion

		// 最後に作成した移動パターンを、移動設定にセットする
		lineSetting.animationPattern.Add( animationPattern);

		// The caller receives the only reference to the newly built setting.
		return lineSetting;

	}
}
