/*
 * Fades in each active FadeInThenFlyObject one after another, holds them, then flies them off one
 * at a time. Each arrival triggers effects, and callbacks fire on the first arrival and at the
 * end. Waits use a manual timer: setting waitForSeconds restarts _countingSeconds, Update adds
 * frame time until the target is reached, and isWaiting reports whether it is still short. Skip
 * sets _requireSkip, which cuts the fade and hold waits short, while Complete stops everything at
 * once.
 */
using UnityEngine;
using System.Collections;

public class FadeInThenFlyAnimation : Beltelio.Scene.BaseScript
{
	public bool isPlaying
	{
		get; private set;
	}

	private bool isWaiting
	{
		get
		{
			return _countingSeconds < _waitForSeconds;
		}
	}

	public delegate void CompleteDelegate();

	[SerializeField]
	private FadeInThenFlyObject[] _animateObjects;

	public MotionObject targetMotion;
	public SparkEffect targetSpark;

	[SerializeField]
	private float _delayAnimateTime;
	[SerializeField]
	private float _fadeInTime;
	[SerializeField]
	private float _showTime;
	[SerializeField]
	private float _fireTime;

	[SerializeField]
	private GameObject _skipButton;

	private float _waitForSeconds;
	private float _countingSeconds;
	private bool _isEnableCounting;

	private CompleteDelegate _onFirstContact;
	private CompleteDelegate _onComplete;

	private bool _requireSkip;
	private bool _isFirstContact;

	/// <summary>
	/// Counts flights started but not yet arrived; Fly adds one and OnCompleteOnce removes one.
	/// </summary>
	private int _remainTask;

	/// <summary>
	/// Any assignment restarts the count from zero and turns counting back on.
	/// </summary>
	private float waitForSeconds
	{
		get
		{
			return _waitForSeconds;
		}
		set
		{
			_waitForSeconds = value;
			_countingSeconds = 0;
			_isEnableCounting = true;
		}
	}

	/// <summary>
	/// Makes every object fully transparent so the fade-in starts from nothing.
	/// </summary>
	public void Setup()
	{
		if (targetMotion != null)
		{
			targetMotion.Setup();
		}

		foreach (FadeInThenFlyObject animateObject in _animateObjects)
		{
			animateObject.SetAlpha(0);
		}
	}

	public void ActiveAllObjects(bool isActive)
	{
		foreach (FadeInThenFlyObject animateObject in _animateObjects)
		{
			animateObject.gameObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// isShowImmediate skips the staggered fade-in. onCompleteOnce runs on the first arrival and
	/// onCompleteAll at the end, and each is called at most once.
	/// </summary>
	public void Play(bool isShowImmediate = false, bool updateOriginPosition = true, CompleteDelegate onCompleteOnce = null, CompleteDelegate onCompleteAll = null)
	{
		_requireSkip = isShowImmediate;
		_onFirstContact = onCompleteOnce;
		_onComplete = onCompleteAll;

		foreach(FadeInThenFlyObject animateObject in _animateObjects)
		{
			animateObject.Setup(updateOriginPosition);
		}
		isPlaying = true;
		_isFirstContact = true;

		_skipButton.SetActive(true);

		StartCoroutine(CoPlay());
	}

	private IEnumerator CoPlay()
	{
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameAddScore);

		if (!_requireSkip)
		{
			foreach (FadeInThenFlyObject animateObject in _animateObjects)
			{
				if (animateObject.gameObject.activeSelf)
				{
					waitForSeconds = _delayAnimateTime;

					// Each active object waits _delayAnimateTime before fading, so the objects
					// appear in array order.
					while (!_requireSkip && isWaiting)
					{
						yield return 0;
					}

					if (_requireSkip)
					{
						break;
					}

					animateObject.FadeIn(_fadeInTime);
				}
			}
		}

		waitForSeconds = _fadeInTime;
		while (!_requireSkip && isWaiting)
		{
			yield return 0;
		}

		// A skip at any point before this shows every active object fully at once.
		if (_requireSkip)
		{
			foreach(FadeInThenFlyObject animateObject in _animateObjects)
			{
				if (animateObject.gameObject.activeSelf)
				{
					animateObject.CompleteShow();
				}
			}
		}

		// When skipping, the loop below does not run, and the padding that follows makes the hold
		// about 0.1 s after the timer restart. A skip at 0.04 s into the hold waits another 0.06
		// s.
		waitForSeconds = _requireSkip ? _showTime / 3 : _showTime;
		while (isWaiting && !_requireSkip)
		{
			yield return 0;
		}

		if (_countingSeconds < 0.1f)
		{
			yield return new WaitForSeconds(0.1f - _countingSeconds);
		}

		// Nothing after this checks _requireSkip, so a Skip during the flights does not shorten
		// them.
		_requireSkip = false;

		foreach (FadeInThenFlyObject animateObject in _animateObjects)
		{
			if (animateObject.gameObject.activeSelf)
			{
				animateObject.Fly(_fireTime, OnCompleteOnce);
				_remainTask++;
				yield return new WaitForSeconds(_delayAnimateTime);
			}
		}

		// Waits until every flight has reported its arrival through OnCompleteOnce.
		while (_remainTask > 0)
		{
			yield return 0;
		}

		OnCompleteAll();
	}

	/// <summary>
	/// Runs once per arrival: it shakes the target, plays the spark and the sound, and fires the
	/// first-contact callback only the first time.
	/// </summary>
	private void OnCompleteOnce()
	{
		_remainTask--;

		if (targetMotion != null)
		{
			targetMotion.Shake(20.0f, null, 0.2f);
		}
		if (targetSpark != null)
		{
			targetSpark.Play();
		}
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Footprint);

		if (_isFirstContact)
		{
			_isFirstContact = false;
			if (_onFirstContact != null)
			{
				_onFirstContact();
				_onFirstContact = null;
			}
		}
	}

	public void Skip()
	{
		_requireSkip = true;
	}

	/// <summary>
	/// Stops the coroutine, cancels every object and finishes at once, still calling the completion
	/// callback.
	/// </summary>
	public void Complete()
	{
		StopAllCoroutines();
		foreach(FadeInThenFlyObject animateObject in _animateObjects)
		{
			animateObject.Cancel();
		}
		OnCompleteAll();
	}

	private void OnCompleteAll()
	{
		isPlaying = false;
		_requireSkip = false;

		if (_onComplete != null)
		{
			_onComplete();
			_onComplete = null;
		}

		_onFirstContact = null;
		_onComplete = null;

		_skipButton.SetActive(false);
	}

	/// <summary>
	/// Advances the timer only while counting is on, and switches it off once the target time is
	/// reached.
	/// </summary>
	private void Update()
	{
		if (!_isEnableCounting)
		{
			return;
		}

		_countingSeconds += Time.deltaTime;
		if (_countingSeconds >= _waitForSeconds)
		{
			_isEnableCounting = false;
		}
	}
}
