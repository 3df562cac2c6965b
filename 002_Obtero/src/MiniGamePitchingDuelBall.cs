/*
 * Shows the pitched ball and its trail or fire effect. Setup hides them, Show turns them on for
 * each throw, Hide turns the ball and trail off, and LateUpdate keeps any active trail or fire
 * attached to the moving ball every frame.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;
using Obtero.Models.Data;
using static Obtero.Const;

public class MiniGamePitchingDuelBall : BaseScript {

	#region Class

	[SerializeField]
	Transform _ballVertical = null;

	[SerializeField]
	Transform _ballHorizon = null;

	[SerializeField]
	Transform _curveTrailTransform = null;

	[SerializeField]
	CustomCurveTrail _curveTrail = null;

	[SerializeField]
	Transform _tailFireTransform = null;

	[SerializeField]
	ParticleSystem _tailFireParticle = null;

	[SerializeField]
	public Transform ballScale = null;

	#endregion

	#region Variable

	private string _lastAnimationName;

	/// <summary>
	/// World position of the vertical ball transform at Awake. Show moves the trail back here
	/// before clearing it.
	/// </summary>
	private Vector3 _defaultPosition;

	#endregion

	#region Prop

	/// <summary>
	/// Always reports StrikeExcellent, whatever was thrown.
	/// </summary>
	public MiniGameAnimationController.ActionResultType resultType {
		get {
			return MiniGameAnimationController.ActionResultType.StrikeExcellent;
		}
	}

	#endregion

	#region Method

	public override void Awake()
	{
		base.Awake();

		_defaultPosition = _ballVertical.transform.position;
	}

	public void Setup()
	{
		_ballHorizon.gameObject.SetActive( false );
		_curveTrailTransform.gameObject.SetActive( false );
		_tailFireTransform.gameObject.SetActive( false );
	}

	public void Show(  bool isChanceTime, MiniGameCutin.ResultType resultType )
	{
		_ballHorizon.gameObject.SetActive( true );
		_curveTrailTransform.gameObject.SetActive( true );
		_curveTrailTransform.position = _defaultPosition;
		_curveTrail.Clear();

		// Chance time with a non-miss result replaces the curve trail with the tail fire, whose
		// particles are cleared and restarted.
		if( isChanceTime == true &&
			resultType != MiniGameCutin.ResultType.Miss ) {
			_curveTrailTransform.gameObject.SetActive( false );
			_tailFireTransform.position = _ballVertical.localPosition;
			_tailFireTransform.gameObject.SetActive( true );
			_tailFireParticle.Clear();
			_tailFireParticle.Play();
		}
	}

	public void Hide()
	{
		_ballHorizon.gameObject.SetActive( false );
		_curveTrailTransform.gameObject.SetActive( false );
	}

	/// <summary>
	/// LateUpdate runs after the frame's animation update, so the effects follow the ball's
	/// animated position.
	/// </summary>
	void LateUpdate()
	{
		if( _curveTrailTransform.gameObject.activeSelf == true ) {
			_curveTrailTransform.position = _ballVertical.position;
		}
		if( _tailFireTransform.gameObject.activeSelf == true ) {
			_tailFireTransform.position = _ballVertical.position;
		}
	}

	#endregion
}
