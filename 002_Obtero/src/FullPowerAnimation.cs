/*
 * Plays the timed "full power" sequence. A container zooms from 3x to 1x and shakes, three text
 * objects zoom in one after another, a light burst pops out, and then the container and background
 * fade before the completion callback runs. Init puts every piece back to its hidden, enlarged
 * start state, and each run calls it first, so repeated plays look the same. SetCharacterPicture
 * loads a character prefab by id into the character container, and Format destroys that picture.
 * texts must hold at least three entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Obtero.Logic;

public class FullPowerAnimation : BaseGameAnimation
{
	[SerializeField]
	private MotionObject[] texts;

	[SerializeField]
	private MotionObject characterContainer;

	[SerializeField]
	private GameObject lightContainer;

	[SerializeField]
	private MotionObject container;

	[SerializeField]
	private ColorObject alphaBg;

	private CharacterPicture _characterPicture;

	private List<Vector3> _originalPosition;

	private BaseGameAnimation.OnBaseGameAnimationComplete _callback;

	public override void Awake()
	{
		base.Awake();
		// Stores each text's starting local position once, when the object wakes.
		_originalPosition = new List<Vector3>();
		for (int i = 0; i < texts.Length; i++)
		{
			_originalPosition.Add(texts[i].transform.localPosition);
		}
	}

	public override void Init()
	{
		base.Init();
		lightContainer.gameObject.SetActive(false);
		lightContainer.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		container.gameObject.SetActive(false);
		// The 3x scales set here are the start points that the coroutine's tweens shrink to 1x.
		container.transform.localScale = new Vector3(3, 3, 3);
		alphaBg.alpha = 0f;
		container.alpha = 1f;

		foreach (MotionObject text in texts)
		{
			text.gameObject.SetActive(false);
			text.transform.localScale = new Vector3(3, 3, 3);
		}

	}

	public override void Format()
	{
		base.Format();
		if (_characterPicture != null)
		{
			Destroy(_characterPicture.gameObject);
			_characterPicture = null;
		}
	}

	public void SetCharacterPicture(int characterId)
	{
		if (_characterPicture != null)
		{
			Destroy(_characterPicture.gameObject);
			_characterPicture = null;
		}

		if (_characterPicture == null)
		{
			// The id is padded to three digits, so id 7 loads "Prefabs/Talk/CharacterPicture007".
			GameObject prefab = (GameObject)Resources.Load(string.Format("Prefabs/Talk/CharacterPicture{0:000}", characterId));
			// If no prefab is found, the method returns with no picture at all, because the old
			// one has already been destroyed.
			if (prefab == null) return;
			CharacterPicture chara = prefab.GetComponent<CharacterPicture>();
			_characterPicture = Beltelio.Util.ObjectUtil.CloneGameObject<CharacterPicture>(chara, characterContainer.transform);
			_characterPicture.transform.localPosition = Vector3.zero;
			_characterPicture.transform.localScale = new Vector3(1f, 1f, 1f);
			// The clone gets depth 20 and the Anger expression.
			_characterPicture.depth = 20;
			_characterPicture.expressionType = Obtero.Const.CharacterExpression.Anger;
		}
	}

	/// <summary>
	/// 実行
	/// </summary>
	public override void Play(BaseGameAnimation.OnBaseGameAnimationComplete callback, params object[] args)
	{
		base.Play(callback, args);
		_callback = callback;
		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		// Timeline from the start: container at 0 s, first text at 0.2 s, second at 1.0 s, third
		// at 1.3 s, light at 1.6 s, fade at 2.6 s, callback at about 2.7 s.
		this.Init();
		alphaBg.ChangeAlpha(0.5f, 0.1f);

		container.gameObject.SetActive(true);
		// Each zoom lasts 0.2 s and shakes its object on completion. The waits after each zoom
		// keep the steps in this order.
		HOTween.To(container.transform, 0.2f,
			new TweenParms()
			.Prop("localScale", new Vector3(1f, 1f, 1f))			
			.Ease(EaseType.EaseInCubic)
			.OnComplete(() => {
				container.Shake(20, null, 0.1f);
			})
		);

		yield return new WaitForSeconds(0.2f);

		this.texts[0].gameObject.SetActive(true);
		HOTween.To(texts[0].transform, 0.2f,
			new TweenParms()
			.Prop("localScale", new Vector3(1f, 1f, 1f))
			.Ease(EaseType.EaseInCubic)
			.OnComplete(() => {
				texts[0].Shake(20, null, 0.1f);
			})
		);

		yield return new WaitForSeconds(0.8f);
		this.texts[1].gameObject.SetActive(true);
		HOTween.To(texts[1].transform, 0.2f,
			new TweenParms()
			.Prop("localScale", new Vector3(1f, 1f, 1f))
			.Ease(EaseType.EaseInCubic)
			.OnComplete(() => {
				texts[1].Shake(20, null, 0.1f);
			})
		);

		yield return new WaitForSeconds(0.3f);
		this.texts[2].gameObject.SetActive(true);
		HOTween.To(texts[2].transform, 0.2f,
			new TweenParms()
			.Prop("localScale", new Vector3(1f, 1f, 1f))
			.Ease(EaseType.EaseInCubic)
			.OnComplete(() => {
				texts[2].Shake(20, null, 0.1f);
				// The last text's arrival also shakes the whole container, with a larger value of
				// 30.
				container.Shake(30, null, 0.1f);
			})
		);
		yield return new WaitForSeconds(0.3f);
		lightContainer.gameObject.SetActive(true);
		HOTween.To(lightContainer.transform , 0.2f, new TweenParms()
			.Prop("localScale", new Vector3(1,1,1))
			.Ease(EaseType.EaseOutBack)
		);

		yield return new WaitForSeconds(1f);
		container.ChangeAlpha(0,0.1f);
		alphaBg.ChangeAlpha(0f, 0.1f);
		yield return new WaitForSeconds(0.1f);


		// A null callback is allowed; the sequence then simply ends.
		if (_callback != null)
		{
			_callback();
		}
	}
}
