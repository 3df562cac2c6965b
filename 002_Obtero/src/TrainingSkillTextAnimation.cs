/*
 * Plays the banner shown when a skill is learned, in one of two variants: new skill or updated
 * skill. Play shows the chosen container, shrinks it from three times its size to normal over 0.1
 * s, then starts the spark and shakes each text. SkipAnimation stops any running tween and
 * coroutine and jumps straight to the final look. _tweener and _coroutine are the shared handles
 * that let either call cancel the other's work.
 */
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Beltelio.Scene;

public class TrainingSkillTextAnimation : BaseScript
{
	#region SerializeField

	[SerializeField] private MotionObject[] _newTexts;
	[SerializeField] private MotionObject[] _updateTexts;
	[SerializeField] private GameObject _newContainer;
	[SerializeField] private GameObject _updateContainer;
	[SerializeField] private ParticleSystem _spark;

	#endregion

	#region private field

	private Tweener _tweener;
	private Coroutine _coroutine;

	#endregion

	/// <summary>
	/// スキル覚得アニメーションを初期化する
	/// </summary>
	public void Setup()
	{
		// Only the new-skill container is hidden here.
		_newContainer.SetActive(false);
	}

	/// <summary>
	/// スキル覚得アニメーションを実行する
	/// </summary>
	/// <param name="isNewSkill">覚える技かどうか</param>
	public void Play(bool isNewSkill)
	{
		if (_tweener != null)
		{
			// Killing the earlier tween stops it from still scaling the container while a new run
			// starts.
			_tweener.Kill();
		}

		_coroutine = StartCoroutine(CoPlayAnimation(isNewSkill));
	}

	private IEnumerator CoPlayAnimation(bool isNewSkill)
	{
		MotionObject[] texts = null;
		GameObject container = null;

		if (isNewSkill)
		{
			texts = _newTexts;
			container = _newContainer;

			_updateContainer.SetActive(false);
		}
		else
		{
			texts = _updateTexts;
			container = _updateContainer;

			_newContainer.SetActive(false);
		}

		container.SetActive(true);
		// Example: the scale begins at 3 and eases in cubically to 1 over 0.1 seconds.
		container.transform.localScale = Vector3.one * 3f;
		_tweener = HOTween.To(container.transform, 0.1f, new TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseInCubic));
		// The completion flag is polled once per frame end, so the spark and shakes start only
		// after the scale reaches 1.
		while (!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		_spark.Play();

		foreach (var t in texts)
		{
			t.Setup();
			t.Shake(20f, null, 0.1f);
		}
	}

	/// <summary>
	/// スキル覚得アニメーションをスキップする
	/// </summary>
	/// <param name="isNewSkill">覚える技かどうか</param>
	public void SkipAnimation(bool isNewSkill)
	{
		if (_tweener != null)
		{
			_tweener.Kill();
		}

		// Stopping the coroutine keeps a half-finished run from firing the spark and shakes after
		// the skip.
		if (_coroutine != null)
		{
			StopCoroutine(_coroutine);
		}

		MotionObject[] texts = null;
		GameObject container = null;

		if (isNewSkill)
		{
			texts = _newTexts;
			container = _newContainer;

			_updateContainer.SetActive(false);
		}
		else
		{
			texts = _updateTexts;
			container = _updateContainer;

			_newContainer.SetActive(false);
		}

		// Texts are reset without shaking, and the scale is set straight to its final value of 1.
		foreach (var t in texts)
		{
			t.Setup();
		}

		container.SetActive(true);
		container.transform.localScale = Vector3.one;

		_spark.Play();
	}
}
