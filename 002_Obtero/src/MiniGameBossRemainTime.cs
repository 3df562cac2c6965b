using System;
using Beltelio.Util;
using UnityEngine;

/// <summary>
/// How long the boss stays, counted down each frame as mm:ss (a boss with no end shows nothing);
/// when the time runs out it says so once through the callback.
/// </summary>
public class MiniGameBossRemainTime : MonoBehaviour
{
	[SerializeField]
	private UILabel _timeLabel;

	private DateTime? _expiredAt;
	private Action _onTimeUp;
	private bool _isTimeUp;

	public Color color
	{
		get { return _timeLabel.color; }
		set { _timeLabel.color = value; }
	}

	public void Show(DateTime? expiredAt, Action onTimeUp)
	{
		_expiredAt = expiredAt;
		_onTimeUp = onTimeUp;
		_isTimeUp = false;
		gameObject.SetActive(expiredAt.HasValue);
		UpdateTime();
	}

	public void Hide()
	{
		_expiredAt = null;
		_onTimeUp = null;
		gameObject.SetActive(false);
	}

	private void Update()
	{
		UpdateTime();
	}

	private void UpdateTime()
	{
		if (!_expiredAt.HasValue)
		{
			return;
		}
		TimeSpan remain = _expiredAt.Value - DateTimeUtil.Now;
		if (remain < TimeSpan.Zero)
		{
			remain = TimeSpan.Zero;
		}
		_timeLabel.text = string.Format("{0:00}:{1:00}", (int)remain.TotalMinutes, remain.Seconds);
		if (remain == TimeSpan.Zero && !_isTimeUp)
		{
			_isTimeUp = true;
			if (_onTimeUp != null)
			{
				_onTimeUp();
			}
		}
	}
}
