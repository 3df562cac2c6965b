/*
 * Lets a square flip once: a coroutine plays the avatar's high jump, steps the square sprite
 * through five numbered frames and then restores a plain square image. The completion callback is
 * kept in a field and fired by the high jump's Complete event, not by the end of the coroutine;
 * once the square is flipped, later calls complete at once.
 */
using UnityEngine;
using System.Collections;

public class FlippableSquare : RuntimeSquareBase {

	//----FIELD--------------------------------------
	protected delegate void		OnFlipSquareComplete();
	
	private const float			_flipAnimationFps		= 20;
	private const int			_flipAnimationFrameCount = 5;
	private OnFlipSquareComplete _onFlipSquareComplete;


	protected bool	isFlipped {
		get;
		private set;
	}
	/// <summary>
	/// Frames are named with this prefix followed by 1 to 5; a subclass overrides it to use other
	/// images.
	/// </summary>
	protected virtual string flipSquareImageNamePrefix {
		get {
			return "square_npc_change_";
		}
	}

	//----METHOD--------------------------------------
	protected IEnumerator CoFlipSquare(OnFlipSquareComplete onComplete = null) {
		if (isFlipped) {
			if (onComplete != null) {
				onComplete();
			}
			yield break;
		}

		isFlipped				= true;
		_onFlipSquareComplete	= onComplete;

		//highjump
		_practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.HighJump, false);
		//ハイジャンプイベントで起こさせる
		_practiceController.avatar.RegisterUserTriggerDelegate(OnHighJumpComplete);

		Vector3	originalPosition	= squareSprite.transform.localPosition;

		yield return new WaitForSeconds(0.6f);

		squareSprite.spriteName						= flipSquareImageNamePrefix + "1";
		squareSprite.MakePixelPerfect();
		// Frame 1 is drawn 110 units lower and in the solid widget depth range; both are restored
		// after the last frame.
		squareSprite.transform.localPosition		= new Vector3(originalPosition.x, originalPosition.y - 110.0f, originalPosition.z);
		squareSprite.depth							= depth * 10 + _minSolidWidgetDepth;

		float interval = 0.05f;

		// Frames 2 to 5 follow in 0.05-second steps, so the flip ends about 0.6 + 0.2 + 0.05 =
		// 0.85 seconds after the jump starts.
		for (int i = 2; i <= _flipAnimationFrameCount; i++) {
			yield return new WaitForSeconds(interval);
			squareSprite.spriteName					= flipSquareImageNamePrefix + i;
		}

		yield return new WaitForSeconds(interval);

		squareSprite.spriteName						= "square_normal";
		squareSprite.MakePixelPerfect();
		squareSprite.transform.localPosition		= originalPosition;
		squareSprite.depth							= depth * 10 + _minSpriteDepth;
	}

	private void OnHighJumpComplete(BaseAvatarAnimation sender, SmoothMoves.UserTriggerEvent ev) {
		if (ev.IsEquals(BaseAvatarAnimation.EventTag.Complete)) {
			_practiceController.StayAvatar();
			// Unregistering the handler and clearing the callback keep the completion from running
			// more than once.
			sender.UnregisterUserTriggerDelegate(OnHighJumpComplete);

			if (_onFlipSquareComplete != null) {
				_onFlipSquareComplete();
				_onFlipSquareComplete = null;
			}
		}
	}
}
