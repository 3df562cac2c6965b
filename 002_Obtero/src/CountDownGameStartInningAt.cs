/*
 * Counts down to the selected game's inning start: Init sets the target time and enables updating,
 * and Update rewrites the minute and second labels whenever the base class reports a new second,
 * stopping at 00:00.
 */
using Obtero.Service;
using UnityEngine;

/// <summary>
/// 対戦表　観戦が始まったらカウントする
/// </summary>
public class CountDownGameStartInningAt : CountDownTimeObjectBase
{
	[SerializeField]
	private UILabel _minLabel;

	[SerializeField]
	private UILabel _secLabel;

	private const string _format = "{0:D2}";

	private bool _update = true;

	public override void Init()
	{
		base.Init();

		Obtero.Models.State.GameState.GameDetailData gameDetailData =
			GameServiceGenerated.New().GetSelectedGameDetail();

		SetTime(gameDetailData.playStartInningAt);

		_update = true;
	}

	private void Update()
	{
		if (!_update)
		{
			return;
		}

		System.TimeSpan nowTimeSpan = GetNowTimeSpan();

		if (IsUpdateBySeconds(nowTimeSpan))
		{
			// At zero or below both labels show 00 and updates stop until Init or
			// SetTutorialLastInningTime runs again.
			if (nowTimeSpan.TotalSeconds <= 0)
			{
				_minLabel.text = GetFormatString(0);
				_secLabel.text = GetFormatString(0);
				_update = false;
			}
			else
			{
				// Minutes and Seconds are TimeSpan components in 0 to 59, padded to two digits: 5
				// min 7 s shows 05 and 07.
				_minLabel.text = GetFormatString(nowTimeSpan.Minutes);
				_secLabel.text = GetFormatString(nowTimeSpan.Seconds);
			}
            SaveTimeSpan(nowTimeSpan);
		}
	}

	private string GetFormatString(int minutesOrSeconds)
	{
		return string.Format(_format, minutesOrSeconds);
	}

    public void SetTutorialLastInningTime()
    {
        Obtero.Models.State.GameState.GameDetailData gameDetailData =
            GameServiceGenerated.New().GetSelectedGameDetail();

        // The tutorial target is 30 seconds from now.
        SetTime(Beltelio.Util.DateTimeUtil.Now.AddMinutes(0.5));

        _update = true;
    }
}
