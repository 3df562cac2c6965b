/*
 * Builds and returns a fresh line setting for the defender movement code, holding one glove
 * animation pattern that sets catch animation number 9 and a catch sound show time of 0.5. The
 * pattern holds nine mover settings. Each mover first gets a relative position and scale and is
 * appended to the pattern's mover list. Its position number, animation name, facing direction and
 * move duration are then assigned through the same local variables. Nothing is shared between
 * calls, so each call builds a new, separate setting.
 */
using UnityEngine;

public class LineWorkFinePlay_9 {
	public static GameDefenderMoveController._lineSetting GetLineSetting(){
		var lineSetting = new GameDefenderMoveController._lineSetting();
		var gloveMotion = new GameDefenderMoveController._animationPattern();
		gloveMotion.catchAnimationNumber = 9;
		gloveMotion.catchSoundShowTime = 0.5f;
		
		var _setting1 = new GameDefenderMoveController._moverSetting();
		_setting1.relativePosition = new Vector3(0.0f,0.0f,0.0f);
		// X and Y scale are always equal and Z scale is zero, so each mover is scaled the same in
		// the plane.
		_setting1.scale = new Vector3( 0.44999695f,0.44999695f,0.0f);
		// Movers are appended in declaration order, so the list runs from mover 1 to mover 9,
		// matching the position numbers assigned further down.
		gloveMotion.movers.Add(_setting1);
		
		var _setting2 = new GameDefenderMoveController._moverSetting();
		_setting2.relativePosition = new Vector3(0.0f,0.0f,0.0f);
		_setting2.scale = new Vector3( 0.5f,0.5f,0.0f);
		gloveMotion.movers.Add(_setting2);
		
		var _setting3 = new GameDefenderMoveController._moverSetting();
		_setting3.relativePosition = new Vector3(5.05f,29.85f,0.0f);
		_setting3.scale = new Vector3( 0.43998718f,0.43998718f,0.0f);
		gloveMotion.movers.Add(_setting3);
		
		var _setting4 = new GameDefenderMoveController._moverSetting();
		_setting4.relativePosition = new Vector3(56.15f,51.7f,0.0f);
		_setting4.scale = new Vector3( 0.33999634f,0.33999634f,0.0f);
		gloveMotion.movers.Add(_setting4);
		
		var _setting5 = new GameDefenderMoveController._moverSetting();
		{
			// The block appends _setting5 through the local name setting, at the same point in the
			// order as the other movers.
			var setting = _setting5;
			setting.relativePosition = new Vector3(0.0f,0.0f,0.0f);
			setting.scale = new Vector3( 0.36999512f,0.36999512f,0.0f);
			gloveMotion.movers.Add(setting);
		}
		var _setting6 = new GameDefenderMoveController._moverSetting();
		_setting6.relativePosition = new Vector3(23f,6f,0.0f);
		_setting6.scale = new Vector3( 0.2999878f,0.2999878f,0.0f);
		gloveMotion.movers.Add(_setting6);
		
		var _setting7 = new GameDefenderMoveController._moverSetting();
		_setting7.relativePosition = new Vector3(0.0f,0.0f,0.0f);
		_setting7.scale = new Vector3( 0.27999878f,0.27999878f,0.0f);
		gloveMotion.movers.Add(_setting7);
		
		var _setting8 = new GameDefenderMoveController._moverSetting();
		_setting8.relativePosition = new Vector3(74.95f,4.35f,0.0f);
		_setting8.scale = new Vector3( 0.2599945f,0.2599945f,0.0f);
		gloveMotion.movers.Add(_setting8);
		
		var _setting9 = new GameDefenderMoveController._moverSetting();
		_setting9.relativePosition = new Vector3(37.25f,100.55f,0.0f);
		_setting9.scale = new Vector3( 0.2599945f,0.2599945f,0.0f);
		gloveMotion.movers.Add(_setting9);

		//登場する場所、番号
		_setting1.positionNumber = 1;
		_setting2.positionNumber = 2;
		_setting3.positionNumber = 3;
		_setting4.positionNumber = 4;
		_setting5.positionNumber = 5;
		_setting6.positionNumber = 6;
		_setting7.positionNumber = 7;
		_setting8.positionNumber = 8;
		_setting9.positionNumber = 9;

		//行動のアニメーション指定
		_setting1.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		_setting2.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		_setting3.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		// Movers 4 and 8 run with the left-glove pose and mover 9 uses the jump catch; all the
		// others use the defence stand.
		_setting4.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		_setting5.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		_setting6.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		_setting7.animationName = PlayerAvatarAnimation.AnimationName.DefenceStand.ToString();
		_setting8.animationName = PlayerAvatarAnimation.AnimationName.RunGloveLeftPose.ToString();
		_setting9.animationName = PlayerAvatarAnimation.AnimationName.JumpCatch.ToString();

		//行動のアニメーション方向指定
		_setting1.direction = BaseAvatarAnimation.Direction.BackRight;
		_setting2.direction = BaseAvatarAnimation.Direction.BackRight;
		// Mover 3 is the only one facing back-left; every other mover faces back-right.
		_setting3.direction = BaseAvatarAnimation.Direction.BackLeft;
		_setting4.direction = BaseAvatarAnimation.Direction.BackRight;
		_setting5.direction = BaseAvatarAnimation.Direction.BackRight;
		_setting6.direction = BaseAvatarAnimation.Direction.BackRight;
		_setting7.direction = BaseAvatarAnimation.Direction.BackRight;
		_setting8.direction = BaseAvatarAnimation.Direction.BackRight;
		_setting9.direction = BaseAvatarAnimation.Direction.BackRight;

		//移動にかかる時間
		_setting1.moveDuration = 0.1f;
		_setting2.moveDuration = 0.1f;
		_setting3.moveDuration = 0.3f;
		_setting4.moveDuration = 0.6f;
		_setting5.moveDuration = 0.3f;
		_setting6.moveDuration = 0.5f;
		_setting7.moveDuration = 0.1f;
		_setting8.moveDuration = 0.1f;
		// Durations range from 0.1 to 0.9, and the jump-catching mover 9 has the longest move.
		_setting9.moveDuration = 0.9f;

		// The finished glove pattern is the only entry this method adds to the line setting's
		// animation pattern list.
		lineSetting.animationPattern.Add(gloveMotion);
		return lineSetting;
	}
}
