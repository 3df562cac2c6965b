/*
 * Shows the point result for an ability-up: a number with the ability icon, laid out by digit
 * count. When there is a pair bonus, it flies in and merges into the total. Play resets the
 * position and scale and returns the show coroutine. CoIntoAbilityGauge then shrinks the display
 * toward one of four target transforms and deactivates it. The defaults recorded in Awake let Play
 * undo that move on the next use.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class AbilityUpScoreController : Beltelio.Scene.BaseScript
{
	[SerializeField]
	NumberImage _numberImage;
	[SerializeField]
	MotionObject _motion;
	[SerializeField]
	UISprite _iconSprite;
	[SerializeField]
	GameObject _iconContainer;

	[SerializeField]
	NumberImage _pairNumberImage;
	[SerializeField]
	GameObject _pairLabelContainer;
	[SerializeField]
	GameObject _pairNumberContainer;
	[SerializeField]
	GameObject _pairContainer;
	
	[SerializeField]
	AirBurstEffect _airBurst;

	/// <summary>
	/// One target per ability meter. CoIntoAbilityGauge reads indices 0 to 3, so four entries are
	/// required.
	/// </summary>
	[SerializeField]
	Transform[] _targets;

	private int _point;
	private int _pairBonus;
	private bool _pairFlag = false;
	private Tweener _tweener;

	private Vector3 _defaultPosition;
	private Vector3 _defaultPairPosition;

	public override void Awake()
	{
		base.Awake();

		// as the prefab filled: a target for each of the four ability meters
		if (_targets.Length == 0) { _targets = new Transform[4]; for (int i = 0; i < 4; i++) _targets[i] = NGUITools.AddChild<Transform>(gameObject); }
		// These are recorded before the object is hidden, so every Play can restore what
		// CoIntoAbilityGauge moved and shrank.
		_defaultPosition = transform.localPosition;
		_defaultPairPosition = _pairContainer.transform.localPosition;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns the started coroutine so a caller can yield until the show animation ends.
	/// </summary>
	public Coroutine Play(int score, Obtero.Const.AbilityType type, int pairBonus)
	{
		gameObject.SetActive(true);

		transform.localPosition = _defaultPosition;
		transform.localScale = Vector3.one;

		_airBurst.gameObject.SetActive(false);

		_numberImage.SetNumber(score);

		// The layout follows the number of characters: 42 gives "42" (two), which places the icon
		// at -164 and the number at 193. Four or more characters use the default case. A minus
		// sign counts as a character.
		switch(score.ToString().Length)
		{
		case 1:
			_iconContainer.transform.localPosition = new Vector3(-117, -13, 0);
			_numberImage.transform.localPosition = new Vector3(127, 0, 0);
			break;
		case 2:
			_iconContainer.transform.localPosition = new Vector3(-164, -13, 0);
			_numberImage.transform.localPosition = new Vector3(193, 0, 0);
			break;
		case 3:
			_iconContainer.transform.localPosition = new Vector3(-214, -13, 0);
			_numberImage.transform.localPosition = new Vector3(265, 0, 0);
			break;
		default:
			_iconContainer.transform.localPosition = new Vector3(-249, -13, 0);
			_numberImage.transform.localPosition = new Vector3(294, 0, 0);
			break;
		}

		_point = score;
		_pairBonus = pairBonus;
		_pairContainer.gameObject.SetActive(false);
		_pairLabelContainer.gameObject.SetActive(false);
		_pairNumberContainer.gameObject.SetActive(false);

		// Only the bonus is set here; the total is written at the end of the pair sequence in
		// CoPlayAnimation.
		if(pairBonus > 0)
		{
			_pairNumberImage.SetNumber(_pairBonus);
		}

		_iconSprite.spriteName = SpriteNameUtil.GetAbilityIcon(type);
		_iconSprite.MakePixelPerfect();

		return StartCoroutine(CoPlayAnimation());
	}
	
	/// <summary>
	/// Plays the show clip, shakes, then plays the back clip, waiting on each clip. With a bonus,
	/// it reveals the pair label, then the number, slides the pair container onto the main number,
	/// and then shows the total with a shake and an air burst.
	/// </summary>
	private IEnumerator CoPlayAnimation()
	{
		// as the prefab carried: the motion's Animation
		var motionAnimation = _motion.GetComponent<Animation>() ?? _motion.gameObject.AddComponent<Animation>();
		motionAnimation.Play("AbilityGaugeResultShowAnimation");
		while(motionAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		_motion.Setup();
		_motion.Shake(20f);

		yield return new WaitForSeconds(0.2f);

		motionAnimation.Play("AbilityGaugeResultBackAnimation");
		while(motionAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		if(_pairBonus > 0)
		{
			yield return new WaitForSeconds(0.2f);

			_pairContainer.gameObject.SetActive(true);
			// The pair container starts above the main number: it takes the number's x and its own
			// recorded y.
			_pairContainer.transform.localPosition = new Vector3(_numberImage.transform.localPosition.x, _defaultPairPosition.y, 0);
			_pairLabelContainer.gameObject.SetActive(true);
			_pairLabelContainer.GetComponent<Animation>().Play();

			yield return new WaitForSeconds(0.1f);

			_pairNumberContainer.gameObject.SetActive(true);
			_pairNumberContainer.GetComponent<Animation>().Play();

			yield return new WaitForSeconds(0.5f);

			_tweener = HOTween.To(_pairContainer.transform, 0.2f, new TweenParms().Prop("localPosition", _numberImage.transform.localPosition).Ease(EaseType.EaseInCubic));
			while(!_tweener.isComplete)
			{
				yield return new WaitForEndOfFrame();
			}
			// The pair container is hidden once it reaches the number, and the merged total
			// replaces the score.
			_pairContainer.gameObject.SetActive(false);

			_motion.Setup();
			_motion.Shake(20f);

			_airBurst.gameObject.SetActive(true);
			_airBurst.Play();

			_numberImage.SetNumber(_point + _pairBonus);
		}
	}

	public IEnumerator CoIntoAbilityGauge(Obtero.Const.AbilityType abilityType)
	{
		// Defaults to the first target for any type not listed below. Meet and Control share
		// target 1, Run and BreakingBall share target 2, and Fielding uses target 3.
		Transform targetTransform = _targets[0];
		
		switch(abilityType)
		{
		case Obtero.Const.AbilityType.Power:
		case Obtero.Const.AbilityType.Velocity:
			targetTransform = _targets[0];
			break;
		case Obtero.Const.AbilityType.Meet:
		case Obtero.Const.AbilityType.Control:
			targetTransform = _targets[1];
			break;
		case Obtero.Const.AbilityType.Run:
		case Obtero.Const.AbilityType.BreakingBall:
			targetTransform = _targets[2];
			break;
		case Obtero.Const.AbilityType.Fielding:
			targetTransform = _targets[3];
			break;
		}

		// Over 0.4 seconds the display moves to the target and shrinks to 0.3 scale, with a
		// back-eased overshoot.
		_tweener = HOTween.To(transform, 0.4f, new TweenParms().Prop("localPosition", targetTransform.localPosition).Prop("localScale", Vector3.one * 0.3f).Ease(EaseType.EaseInBack));
		while(!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Left inactive, so the next Play must reactivate it and reset its transform.
		gameObject.SetActive(false);
	}
}
