/*
 * Result half of the breaking-ball cutscene. CoResultAnimation stops the loop sound, shows only
 * the catcher and plays a clip on the ball container chosen by grade. For any grade other than Bad
 * it enables the trail, which LateUpdate keeps on the ball until the clip ends and the catch burst
 * plays; Bad shows a miss pose instead. It then waits and hands over to the base result step for
 * the sound and callbacks. Awake caches the two transforms that LateUpdate reads each frame.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Holoville.HOTween;

public class AbilityUpScennBreakingBallResultAnimation : AbilityUpSceneBase
{
	[SerializeField] private AirBurstEffect _airBurstEffect = default (AirBurstEffect);
	[SerializeField] private CurveTrail _curveTrail = default (CurveTrail);
	[SerializeField] private GameObject _ballContainer = default (GameObject);
	[SerializeField] private GameObject _ball = default (GameObject);

	private Transform _curveTrailTransform = default (Transform);
	private Transform _ballTransform = default (Transform);
	private bool _isTrailActive = false;
	private Tweener _tweener = null;

	public override void Awake()
	{
		base.Awake();

		_curveTrailTransform = _curveTrail.transform;
		_ballTransform = _ball.transform;
	}

	public override IEnumerator CoResultAnimation(ResultType type, OnShowResultDelegate onShowResultCallback, OnShowScoreDelegate onShowScoreCallback)
	{
		SoundManager.Instance.StopLoopSE ();

		_isTrailActive = false;
		MoveToHidePosition(playerContainer);
		MoveToHidePosition(anotherContainer);
		
		_ball.gameObject.SetActive (false);
		_airBurstEffect.gameObject.SetActive (false);
		
		bg.Switch (AbilityUpBgController.BgType.Radiation);
		line.gameObject.SetActive (true);
		line.Play (AbilityUpLineController.LineType.Radiation);
		line.transform.localPosition = Vector3.zero;
		
		_curveTrailTransform.localPosition = new Vector3 (0f, -250f, 0f);
		_curveTrail.gameObject.SetActive (false);
		
		mob.Play (MobAvatarAnimation.AnimationName.CatcherPose);

		// Band starts no clip here.
		Animation ballContainerAnimation = _ballContainer.GetComponent<Animation>();
		switch(type)
		{
		case ResultType.Bad:
			ballContainerAnimation.Play("BreakingBallResultBadAnimation");
			break;
		case ResultType.Good:
			ballContainerAnimation.Play("BreakingBallResultGoodAnimation");
			break;
		case ResultType.Nice:
			ballContainerAnimation.Play("BreakingBallResultNiceAnimation");
			break;
		case ResultType.Excellent:
			ballContainerAnimation.Play("BreakingBallResultExcellentAnimation");
			break;
		}

		yield return new WaitForSeconds (0.2f);

		// Every grade but Bad, Band included, takes the catch branch.
		if (type != ResultType.Bad) {
			mob.Play (MobAvatarAnimation.AnimationName.CatcherControlGood);

			_curveTrail.gameObject.SetActive (true);
			// Set after the trail is enabled, so LateUpdate moves the trail onto the ball from
			// then on. It is cleared below to freeze the trail at the catch point.
			_isTrailActive = true;

			while(ballContainerAnimation.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}

			SoundManager.Instance.PlaySE (SeId.GameDefenseCatchBig);

			_isTrailActive = false;

			// The burst is placed at a fixed point rather than read from the ball. The line is
			// enlarged 1.5 times and shifted toward it.
			_airBurstEffect.transform.localPosition = new Vector3(91f, -42f, 0f);
			_airBurstEffect.gameObject.SetActive (true);
			_airBurstEffect.Play ();

			_ball.gameObject.SetActive (false);

			line.transform.localScale = Vector3.one * 1.5f;
			line.transform.localPosition = new Vector3(150f, -50f, 0f);

			yield return new WaitForSeconds (0.2f);

		} else {
			yield return new WaitForSeconds (0.1f);
			mob.Play (MobAvatarAnimation.AnimationName.CatcherBreakingBad);

			while(ballContainerAnimation.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}

			line.gameObject.SetActive(false);
		}

		// Both branches wait 0.3 s more before the base step plays the grade sound and fires the
		// callbacks.
		yield return new WaitForSeconds (0.3f);

		yield return StartCoroutine (base.CoResultAnimation (type, onShowResultCallback, onShowScoreCallback));
	}

	/// <summary>
	/// Runs after Unity applies Animation clips for the frame, so the trail takes the ball's
	/// animated local position for that frame. The value is copied as-is, in each object's own
	/// parent space.
	/// </summary>
	public void LateUpdate()
	{
		if (_isTrailActive) {
			_curveTrailTransform.localPosition = _ballTransform.localPosition;
		}
	}
}
