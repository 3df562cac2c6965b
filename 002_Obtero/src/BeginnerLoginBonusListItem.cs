/*
 * Shows one day slot with its item icon, an amount number, a day label and a stamp for days
 * already claimed; it can also shake its icon.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

using Obtero.Models.Data;

public class BeginnerLoginBonusListItem : BaseScript
{
    [SerializeField]
    ItemIcon _itemIcon;
    [SerializeField]
    UISprite _stampSprite;
    [SerializeField]
    UILabel _dayLabel;
    [SerializeField]
    NumberImage _amountNumberImage;
    [SerializeField]
    MotionObject _motionObject;
    [SerializeField, Range(0f, 50f)]
    float _shakeValue = 5f;
    [SerializeField, Range(0f, 1f)]
    float _shakeDurationTime = 0.2f;

    public void Setup(LoginBonusLargeData loginBonusData, int day)
    {
        _itemIcon.SetData(loginBonusData);

        // The number is shown only for amounts above 1, but it is set in every case.
        _amountNumberImage.gameObject.SetActive(1 < loginBonusData.amount);
        _amountNumberImage.SetNumber(loginBonusData.amount);

        // Only earlier days get a stamp: with today at day 3, days 1 and 2 are stamped, and day 3
        // waits for the list's stamp animation.
        _stampSprite.gameObject.SetActive(loginBonusData.loginDays < day);
        _dayLabel.text = string.Format(Localization.instance.Get("beginner_login_bonus_day_count"), loginBonusData.loginDays);
    }

    public void ShowStamp()
    {
        _stampSprite.gameObject.SetActive(true);
    }

    public void ShakeIcon()
    {
        _motionObject.Shake(_shakeValue, null, _shakeDurationTime);
    }
}
