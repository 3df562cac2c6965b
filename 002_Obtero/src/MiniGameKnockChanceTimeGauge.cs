/*
 * Drives the chance-time gauge: SetUp chooses the short or long sector sprite, fills it and resets
 * the number and alpha. PlayGauge then drains only the chosen sprite over the given time,
 * SetNumber shows the catch count, and Hide fades the whole gauge out.
 */
using UnityEngine;
using Beltelio.Scene;

using HOTween = Holoville.HOTween.HOTween;
using TweenParms = Holoville.HOTween.TweenParms;
using EaseType = Holoville.HOTween.EaseType;

public class MiniGameKnockChanceTimeGauge : BaseScript {

	[SerializeField]
	SectorFillingSprite _shortGauge = null;
	[SerializeField]
	SectorFillingSprite _longGauge = null;
	[SerializeField]
	NumberImage _numberImage = null;
	[SerializeField]
	ColorObject _colorObject = null;
	
	bool _isLong;
	
	public void SetUp(bool isLong = false)
	{
		_isLong = isLong;

		_shortGauge.gameObject.SetActive(!isLong);
		if(!isLong) _shortGauge.fillAmount = 1;

		_longGauge.gameObject.SetActive(isLong);
		if(isLong) _longGauge.fillAmount = 1;

		SetNumber(0);

        // Restores full alpha, since Hide leaves the gauge faded to 0.
        _colorObject.alpha = 1;
	}

	public void PlayGauge(float duration)
	{
		// Drains the active sprite's fill from its current value to 0 at a constant rate over
		// duration seconds.
		HOTween.To((_isLong ? _longGauge : _shortGauge), duration, new TweenParms().Prop("fillAmount", 0f).Ease(EaseType.Linear));
	}


	public void SetNumber(int number)
	{
		_numberImage.number = number;
	}

    public void Hide(System.Action onComplete)
    {
        _colorObject.ChangeAlpha(0, 0.2f, onComplete);
    }
}
