/*
 * Shows a countdown to an optional expiry time as "mm:ss" on a label, a number image, or both. A
 * repeating call started in Init and stopped in Format redraws it once a second. When the time
 * passes while the component is still enabled, it runs the chosen expiry action (deactivate, slide
 * out or pop down) and raises onExpire. Show and Hide animate through the pop object in PopDown
 * mode and through the slide object otherwise. Pause stops both redrawing and expiry until Resume.
 */
using System;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using UnityEngine;

public class RemainingTimeViewer : BaseScript
{
	public enum ExpiredAction
	{
		None,
		Disable,
		SlideOut,
		PopDown
	}

	public delegate void OnExpire();

	[SerializeField]
	public ExpiredAction expiredAction;

	[SerializeField]
	protected UILabel _remainingLabel;

	[SerializeField]
	protected NumberImage _remainingTime;

	[SerializeField]
	protected SlideInOutObject _slideInOut;

	[SerializeField]
	protected PopObject _popObject;

	private DateTime? _expiredAt;

	private bool _isPause;

	protected bool _isPopUp => expiredAction == ExpiredAction.PopDown;

	public SlideInOutObject slideInOut => _slideInOut;

	public PopObject popObject => _popObject;

	public DateTime? expiredAt => _expiredAt;

	/// <summary>
	/// In pop mode it counts as shown while the pop object is active and not tweening. In slide
	/// mode it counts as shown while the slide object is shown and not sliding out.
	/// </summary>
	public bool isShow
	{
		get
		{
			if (!_isPopUp)
			{
				if (_slideInOut.isShow)
				{
					return !_slideInOut.isTweenHiding;
				}
				return false;
			}
			if (_popObject.gameObject.activeInHierarchy)
			{
				return !_popObject.isTweening;
			}
			return false;
		}
	}

	/// <summary>
	/// No expiry time counts as expired.
	/// </summary>
	protected bool isExpired
	{
		get
		{
			if (_expiredAt.HasValue)
			{
				DateTime? expiredAt = _expiredAt;
				if (expiredAt.HasValue)
				{
					return DateTimeUtil.Now >= expiredAt;
				}
				return false;
			}
			return true;
		}
	}

	public event OnExpire onExpire;

	public override void Init()
	{
		base.Init();
		InvokeRepeating("UpdateRemainTime", 0.1f, 1f);
	}

	public override void Format()
	{
		base.Format();
		CancelInvoke("UpdateRemainTime");
	}

	public void Setup(DateTime? expireAt)
	{
		_expiredAt = expireAt;
		// Setup disables the component when there is no expiry time, and UpdateRemainTime expires
		// only while the component is enabled, so a null time never triggers Expire.
		base.enabled = _expiredAt.HasValue;
		_isPause = false;
		// Draws the text at once, then again at the end of the frame.
		SetTime();
		SetRemainTime();
	}

	private void UpdateRemainTime()
	{
		if (!_isPause)
		{
			SetRemainTime();
			if (isExpired && base.enabled)
			{
				Expire();
			}
		}
	}

	protected virtual void Expire()
	{
		// Disabling the component keeps later ticks from calling Expire again; the isTweenHiding
		// and isTweening checks stop a second hide from starting.
		base.enabled = false;
		switch (expiredAction)
		{
		case ExpiredAction.Disable:
			base.gameObject.SetActive(value: false);
			break;
		case ExpiredAction.SlideOut:
			if (_slideInOut != null && !_slideInOut.isTweenHiding)
			{
				Hide();
			}
			break;
		case ExpiredAction.PopDown:
			if (_popObject != null && !_popObject.isTweening)
			{
				_popObject.PopDown();
			}
			break;
		}
		if (this.onExpire != null)
		{
			this.onExpire();
		}
	}

	protected virtual void SetRemainTime()
	{
		// Unity's StartCoroutine needs an active object, so an inactive viewer skips this redraw.
		if (base.gameObject.activeInHierarchy)
		{
			StartCoroutine(CoSetRemainTime());
		}
	}

	protected virtual System.Collections.IEnumerator CoSetRemainTime()
	{
		yield return new WaitForEndOfFrame();
		SetTime();
	}

	private void SetTime()
	{
		// With no expiry time, the text is left as it was.
		if (_expiredAt.HasValue)
		{
			TimeSpan timeSpan = _expiredAt.Value.Subtract(DateTimeUtil.Now);
			if (timeSpan.TotalSeconds > 0.0)
			{
				// At an hour or more, the minutes field holds total minutes: 1h 5m 7s gives
				// "65:07", while 5m 7s gives "05:07".
				string timeText = string.Format("{0:00}:{1:00}", (60.0 <= timeSpan.TotalMinutes) ? ((int)timeSpan.TotalMinutes) : timeSpan.Minutes, timeSpan.Seconds);
				if (_remainingTime != null)
				{
					_remainingTime.SetNumberFormat(timeText);
				}
				if (_remainingLabel != null)
				{
					_remainingLabel.text = timeText;
				}
			}
			else
			{
				// A remaining time of zero or less shows "00:00".
				if (_remainingTime != null)
				{
					_remainingTime.SetNumberFormat("00:00");
				}
				if (_remainingLabel != null)
				{
					_remainingLabel.text = "00:00";
				}
			}
		}
	}

	public void Show(bool isImmediate = false, SlideInOutObject.OnComplete onComplete = null)
	{
		// The root object is activated first in every mode; without a pop or slide object,
		// onComplete runs at once.
		base.gameObject.SetActive(value: true);
		if (_isPopUp && _popObject != null)
		{
			if (isImmediate)
			{
				_popObject.gameObject.SetActive(value: true);
				onComplete?.Invoke();
			}
			else
			{
				_popObject.PopUp(delegate
				{
					onComplete?.Invoke();
				});
			}
		}
		else if (_slideInOut != null)
		{
			_slideInOut.SlideIn(isImmediate, onComplete);
		}
		else
		{
			onComplete?.Invoke();
		}
	}

	public void Hide(bool hideImmediate = false, SlideInOutObject.OnComplete onComplete = null)
	{
		if (base.gameObject.activeInHierarchy)
		{
			// If the current mode's object is missing, the root is simply deactivated.
			if ((!_isPopUp && _slideInOut == null) || (_isPopUp && _popObject == null))
			{
				base.gameObject.SetActive(value: false);
				onComplete?.Invoke();
			}
			else if (_isPopUp)
			{
				// Pop mode hides only the pop object, while slide mode deactivates the root after
				// the slide-out finishes.
				if (hideImmediate)
				{
					_popObject.gameObject.SetActive(value: false);
					onComplete?.Invoke();
				}
				else
				{
					_popObject.PopDown(delegate
					{
						onComplete?.Invoke();
					});
				}
			}
			else
			{
				_slideInOut.SlideOut(hideImmediate, delegate
				{
					base.gameObject.SetActive(value: false);
					onComplete?.Invoke();
				});
			}
		}
		else
		{
			// An already inactive viewer just reports completion.
			onComplete?.Invoke();
		}
	}

	public void Pause()
	{
		_isPause = true;
	}

	public void Resume()
	{
		_isPause = false;
	}

	public void ChangeRemainingTime()
	{
		StartCoroutine(CoChangeRemainingTime());
	}

	/// <summary>
	/// Highlights the time. It recolours the text and scales it to 1.5 over 0.1 s, waits 0.4 s,
	/// scales it back over 0.3 s, waits 0.3 s and restores white, about 0.7 s in all.
	/// </summary>
	private System.Collections.IEnumerator CoChangeRemainingTime()
	{
		Color nColor = ColorSelector.GetColorByName("txt_practice_remaining_time");
		if (_remainingTime != null)
		{
			_remainingTime.color = nColor;
		}
		if (_remainingLabel != null)
		{
			_remainingLabel.color = nColor;
		}
		if (_remainingTime != null)
		{
			HOTween.To(_remainingTime.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1.5f)).Ease(EaseType.EaseInOutSine));
		}
		if (_remainingLabel != null)
		{
			HOTween.To(_remainingLabel.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1.5f)).Ease(EaseType.EaseInOutSine));
		}
		yield return new WaitForSeconds(0.4f);
		if (_remainingTime != null)
		{
			HOTween.To(_remainingTime.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInOutSine));
		}
		if (_remainingLabel != null)
		{
			HOTween.To(_remainingLabel.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInOutSine));
		}
		yield return new WaitForSeconds(0.3f);
		if (_remainingTime != null)
		{
			_remainingTime.color = Color.white;
		}
		if (_remainingLabel != null)
		{
			_remainingLabel.color = Color.white;
		}
	}
}
