/*
 * Shows today's weather sprite when the revive-weather game function is enabled, and hides the
 * object otherwise. Init runs the check once, and UpdateTodayWeather can be called again to
 * refresh it.
 */
using System;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Logic;

public class TodayWeather : Beltelio.Scene.BaseScript
{

    /// <summary>
    /// 天気アイコン
    /// </summary>
    [SerializeField]
    private AssetBundleSprite _todayWeatherSprite;
    private string _spriteNameFormat = "today_{0}";


    public override void Init()
    {
        base.Init();
        UpdateTodayWeather();
    }

    public void UpdateTodayWeather()
    {
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather)) {
            this.gameObject.SetActive(true);
            // The sprite name is "today_" followed by the lowercased name of the user's
            // todayWeather value.
            _todayWeatherSprite.UpdateSpriteName(string.Format(_spriteNameFormat, MyUserData.Instance.todayWeather.ToString().ToLower()));
        } else {
            this.gameObject.SetActive(false);
        }
    }
}
