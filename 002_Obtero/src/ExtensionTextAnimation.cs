/*
 * Shows the result text with a drop-in effect. Awake clones the spark prefab once under the effect
 * container. Setup hides the text, and Play starts a coroutine that shrinks the container from 3x
 * to 1x in 0.1s, waits for that to finish, then fires the spark and shakes each motion object.
 * SkipAmination stops the coroutine and tween, resets the motions and shows the text at full size.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;

public class ExtensionTextAnimation : BaseScript
{
	[SerializeField]
	private MotionObject[] _motionObjects;

	[SerializeField]
	private GameObject _container;

	[SerializeField]
	private GameObject _effectContainer;

	[SerializeField]
	private SparkEffect _sparkEffectPrafab;

	private SparkEffect _spark;

	private Tweener _tweener;

	private Coroutine _coroutine;

	public override void Awake()
	{
		base.Awake();
		_spark = ObjectUtil.CloneGameObject(_sparkEffectPrafab);
		_spark.transform.parent = _effectContainer.transform;
		_spark.transform.localScale = Vector3.one;
		_spark.transform.localPosition = Vector3.zero;
	}

	public void Setup()
	{
		_container.SetActive(false);
	}

	public void Play()
	{
		// Kills a tween left from an earlier play so two tweens don't fight over the same scale.
		if (_tweener != null)
		{
			_tweener.Kill();
		}
		_coroutine = StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		_container.SetActive(true);
		_container.transform.localScale = Vector3.one * 3f;
        _tweener = HOTween.To(
            _container.transform,
            0.1f,
            new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInCubic)
        );
		// Checked once per frame; the spark and shakes start only after the 0.1s shrink completes.
		while (!_tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_spark.Play();
		MotionObject[] motionObjects = _motionObjects;
		foreach (MotionObject motion in motionObjects)
		{
			motion.Setup();
			motion.Shake(20f, null, 0.1f);
		}
	}

	public void SkipAmination()
	{
		if (_coroutine != null)
		{
			StopCoroutine(_coroutine);
		}
		if (_tweener != null)
		{
			_tweener.Kill();
		}
		MotionObject[] motionObjects = _motionObjects;
		foreach (MotionObject motion in motionObjects)
		{
			motion.Setup();
		}
		_container.transform.localScale = Vector3.one;
		_container.SetActive(true);
	}
}
