/*
 * Keeps the pitching-duel background's layout. Awake records the default local transforms of the
 * root, ground, white line, mound and ball counter, and Reset writes them back.
 * SetWhiteLinePosition copies the left or right anchor's local position, scale and rotation onto
 * the white-line sprite; Reset does not touch that sprite, so the chosen side survives resets.
 * ShowWin plays the win clips on the background and the ball counter.
 */
using UnityEngine;
using Beltelio;
using Holoville.HOTween;

public class MiniGamePitchingDuelBackGround : MiniGameBackGround
{
	#region Class

	[SerializeField]
	Transform _groundTransform = null;

	[SerializeField]
	Transform _whiteLineTransform = null;

	[SerializeField]
	Transform _whiteLineSprite = null;

	[SerializeField]
	Transform _leftWhiteLineTransform = null;

	[SerializeField]
	Transform _rightWhiteLineTransform = null;

	[SerializeField]
	Transform _moundTransform = null;

	[SerializeField]
	Animation _ballCountAnimation = null;

	#endregion

	#region Variable

	/// <summary>
	/// These defaults are captured once in Awake, so Reset restores the values present at that
	/// moment, not any changes made later.
	/// </summary>
	Vector3 _defaultPosition;

	Quaternion _defaultRotation;

	Vector3 _groundDefaultPosition;

	Vector3 _groundDefaultScale;

	Quaternion _groundDefaultRotation;

	Vector3 _whiteLineDefaultPosition;

	Vector3 _whiteLineDefaultScale;

	Quaternion _whiteLineDefaultRotation;

	Vector3 _moundDefaultPosition;

	Vector3 _moundDefaultScale;

	Vector3 _defaultBallCountPosition;

	#endregion

	#region Prop

	/// <summary>
	/// The controller passes this transform to the avatar as its background transform.
	/// </summary>
	public Transform whiteLineTransform {
		get {
			return _whiteLineTransform;
		}
	}

	#endregion

	#region Method

	public override void Awake()
	{
		base.Awake();

		_defaultPosition = transform.localPosition;
		_defaultRotation = transform.localRotation;

		_groundDefaultPosition = _groundTransform.localPosition;
		_groundDefaultScale = _groundTransform.localScale;
		_groundDefaultRotation = _groundTransform.localRotation;

		_whiteLineDefaultPosition = _whiteLineTransform.localPosition;
		_whiteLineDefaultScale = _whiteLineTransform.localScale;
		_whiteLineDefaultRotation = _whiteLineTransform.localRotation;

		_moundDefaultPosition = _moundTransform.localPosition;
		_moundDefaultScale = _moundTransform.localScale;

		_defaultBallCountPosition = _ballCountAnimation.transform.localPosition;
	}

	/// <summary>
	/// The anchors only mark positions: their local position, scale and rotation are copied onto
	/// the sprite, which is not reparented.
	/// </summary>
	public void SetWhiteLinePosition( bool isLeft )
	{
		if( isLeft == true ) {
			_whiteLineSprite.localPosition = _leftWhiteLineTransform.localPosition;
			_whiteLineSprite.localScale = _leftWhiteLineTransform.localScale;
			_whiteLineSprite.localRotation = _leftWhiteLineTransform.localRotation;
		} else {
			_whiteLineSprite.localPosition = _rightWhiteLineTransform.localPosition;
			_whiteLineSprite.localScale = _rightWhiteLineTransform.localScale;
			_whiteLineSprite.localRotation = _rightWhiteLineTransform.localRotation;
		}
	}

	/// <summary>
	/// Restores exactly what Awake saved. That includes the mound's position and scale, but only
	/// the ball counter's position.
	/// </summary>
	public override void Reset()
	{
		transform.localPosition = _defaultPosition;
		transform.localRotation = _defaultRotation;

		_groundTransform.localPosition = _groundDefaultPosition;
		_groundTransform.localScale = _groundDefaultScale;
		_groundTransform.localRotation = _groundDefaultRotation;

		_whiteLineTransform.localPosition = _whiteLineDefaultPosition;
		_whiteLineTransform.localScale = _whiteLineDefaultScale;
		_whiteLineTransform.localRotation = _whiteLineDefaultRotation;

		_moundTransform.localPosition = _moundDefaultPosition;
		_moundTransform.localScale = _moundDefaultScale;

		_ballCountAnimation.transform.localPosition = _defaultBallCountPosition;
	}

	public override void ShowWin()
	{
		_animation.Play( "MiniGameBgWinAnimation" );
		_ballCountAnimation.Play( "MiniGameBallCountWinAnimation" );
	}

	#endregion
}
