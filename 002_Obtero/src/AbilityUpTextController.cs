/*
 * Controls the two text banners of the ability-up scene. StartShow picks the title sprite, offsets
 * and icon for an ability type, then pops the banner in from triple scale and shakes it.
 * ResultShow picks a rank sprite and plays the show and back clips at 1.7x speed. Hide and
 * StartHide deactivate the banners; Awake starts with both hidden.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class AbilityUpTextController : Beltelio.Scene.BaseScript
{
	[SerializeField]
	UISprite _startTextPrefix;
	[SerializeField]
	UISprite _startTextBase;
	[SerializeField]
	GameObject _startTextPrefixContainer;
	[SerializeField]
	GameObject _startTextSuffixContainer;
	[SerializeField]
	GameObject _startTextBaseContainer;
	[SerializeField]
	MotionObject _startTextContainer;
	[SerializeField]
	UISprite _startIcon;
	[SerializeField]
	GameObject _startIconContainer;

	[SerializeField]
	UISprite _resultSprite;
	[SerializeField]
	MotionObject _resultText;

	public override void Awake()
	{
		base.Awake();

		Hide();
	}

	public void StartShow(Obtero.Const.AbilityType type)
	{
		// Hiding first lets a repeated call restart the pop-in. The base scale is reset because
		// only Control narrows it to 0.75 width, and the other types never set it back.
		StartHide();
		_startTextBaseContainer.transform.localScale = Vector3.one;

		switch(type)
		{
		case Obtero.Const.AbilityType.BreakingBall:
			_startTextPrefix.spriteName = "title_text_breaking";
			_startTextPrefixContainer.transform.localPosition = new Vector3(-87, 5, 0);
			_startTextSuffixContainer.transform.localPosition = new Vector3(148, 0, 0);
			_startIconContainer.transform.localPosition = new Vector3(-271, 1, 0);
			break;
		case Obtero.Const.AbilityType.Control:
			_startTextPrefix.spriteName = "title_text_control";
			_startTextPrefixContainer.transform.localPosition = new Vector3(-104, 3, 0);
			_startTextSuffixContainer.transform.localPosition = new Vector3(194, 2, 0);
			_startIconContainer.transform.localPosition = new Vector3(-271, 1, 0);
			_startTextBaseContainer.transform.localScale = new Vector3(0.75f, 1, 1);
			break;
		case Obtero.Const.AbilityType.Fielding:
			_startTextPrefix.spriteName = "title_text_fielding";
			_startTextPrefixContainer.transform.localPosition = new Vector3(-89, 5, 0);
			_startTextSuffixContainer.transform.localPosition = new Vector3(110, -4, 0);
			_startIconContainer.transform.localPosition = new Vector3(-271, 1, 0);
			break;
		case Obtero.Const.AbilityType.Meet:
			_startTextPrefix.spriteName = "title_text_meet";
			_startTextPrefixContainer.transform.localPosition = new Vector3(-97, 1, 0);
			_startTextSuffixContainer.transform.localPosition = new Vector3(122, -2, 0);
			_startIconContainer.transform.localPosition = new Vector3(-263, 1, 0);
			break;
		case Obtero.Const.AbilityType.Power:
			_startTextPrefix.spriteName = "title_text_power";
			_startTextPrefixContainer.transform.localPosition = new Vector3(-104, 3, 0);
			_startTextSuffixContainer.transform.localPosition = new Vector3(121, 1, 0);
			_startIconContainer.transform.localPosition = new Vector3(-271, 1, 0);
			break;
		case Obtero.Const.AbilityType.Run:
			_startTextPrefix.spriteName = "title_text_run";
			_startTextPrefixContainer.transform.localPosition = new Vector3(-95, 3, 0);
			_startTextSuffixContainer.transform.localPosition = new Vector3(105, 0, 0);
			_startIconContainer.transform.localPosition = new Vector3(-256, 1, 0);
			break;
		case Obtero.Const.AbilityType.Velocity:
			_startTextPrefix.spriteName = "title_text_velocity";
			_startTextPrefixContainer.transform.localPosition = new Vector3(-92, 0, 0);
			_startTextSuffixContainer.transform.localPosition = new Vector3(107, -2, 0);
			_startIconContainer.transform.localPosition = new Vector3(-257, 1, 0);
			break;
		}

		_startIcon.spriteName = SpriteNameUtil.GetAbilityIcon(type);
		// MakePixelPerfect runs after the sprite names change, so the sizes match the new sprites.
		_startTextPrefix.MakePixelPerfect();
		_startIcon.MakePixelPerfect();

		StartCoroutine(CoStartShow());
	}

	private IEnumerator CoStartShow()
	{
		_startTextContainer.gameObject.SetActive(true);
		// Starting at 3x scale and tweening to 1 over 0.1 seconds gives the slam-in before the
		// shake.
		_startTextContainer.transform.localScale = Vector3.one * 3;
		Tweener tweener = HOTween.To(_startTextContainer.transform, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic));
		while(!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_startTextContainer.Setup();
		_startTextContainer.Shake(20f);
	}

	public void StartHide()
	{
		_startTextContainer.gameObject.SetActive(false);
	}

	/// <summary>
	/// Excellent, Nice, Good and Bad map to sprites 04, 03, 02 and 01. Any other type, such as
	/// Band, keeps the previous sprite and position but still shows the text.
	/// </summary>
	public void ResultShow(AbilityUpSceneBase.ResultType type)
	{
		Hide();

		switch(type)
		{
		case AbilityUpSceneBase.ResultType.Excellent:
			_resultSprite.spriteName = "result_text_04";
			_resultSprite.transform.localPosition = new Vector3(5, 0, 0);
			break;
		case AbilityUpSceneBase.ResultType.Nice:
			_resultSprite.spriteName = "result_text_03";
			_resultSprite.transform.localPosition = new Vector3(10, 0, 0);
			break;
		case AbilityUpSceneBase.ResultType.Good:
			_resultSprite.spriteName = "result_text_02";
			_resultSprite.transform.localPosition = new Vector3(10, 0, 0);
			break;
		case AbilityUpSceneBase.ResultType.Bad:
			_resultSprite.spriteName = "result_text_01";
			_resultSprite.transform.localPosition = new Vector3(0, 0, 0);
			break;
		}
		_resultSprite.MakePixelPerfect();
		_resultText.gameObject.SetActive(true);

		StartCoroutine(CoResultShow());
	}

	private IEnumerator CoResultShow()
	{
		// as the prefab carried: the result text's Animation
		var resultTextAnimation = _resultText.GetComponent<Animation>() ?? _resultText.gameObject.AddComponent<Animation>();
		// Both clips run at 1.7x speed and play one after the other; each is awaited until
		// isPlaying turns false.
		resultTextAnimation["AbilityGaugeResultShowAnimation"].speed = 1.7f;
		resultTextAnimation.Play("AbilityGaugeResultShowAnimation");
		while(resultTextAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		resultTextAnimation["AbilityGaugeResultBackAnimation"].speed = 1.7f;
		resultTextAnimation.Play("AbilityGaugeResultBackAnimation");
		while(resultTextAnimation.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Hides both the start banner and the result text; it is also what Awake and ResultShow use to
	/// clear the screen.
	/// </summary>
	public void Hide()
	{
		StartHide();
		_resultText.gameObject.SetActive(false);
	}
}
