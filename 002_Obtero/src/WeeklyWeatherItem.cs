/*
 * Shows one day of the weekly forecast. SetUp looks up the day's weather report and its season in
 * master data, and leaves the item unchanged if either is missing. Otherwise it sets the icon and
 * title sprites from the weather attribute and picks the date background colour: season start,
 * Koshien start, or regular league. It then shows the month and day in the other-day look.
 */
using System;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Common;
using Beltelio.Util;

/// <summary>
/// 週別天気表示用リストアイテム
/// </summary>
public class WeeklyWeatherItem : ListItemBase
{

    /// <summary>
    /// 用パラメータ
    /// </summary>
    public new class Param : ListItemParam
    {
        public DateTime reportDate;
        public Param(DateTime dateTime)
        {
            reportDate = dateTime;
        }
    }

    /// <summary>
    /// 天気アイコン
    /// </summary>
    [SerializeField]
    private AssetBundleSprite _icon;
    /// <summary>
    /// 天気タイトル
    /// </summary>
    [SerializeField]
    private AssetBundleSprite _title;
    [SerializeField]
    private ColorSelector _dateBgColor;
    /// <summary>
    /// 今日表示
    /// </summary>
    [SerializeField]
    private GameObject _today;
    /// <summary>
    /// 他の日表示
    /// </summary>
    [SerializeField]
    private GameObject _otherDay;
    /// <summary>
    /// 月表示
    /// </summary>
    [SerializeField]
    private UILabel _monthLabel;
    /// <summary>
    /// 日表示
    /// </summary>
    [SerializeField]
    private UILabel _dayLabel;

    private Param _param;
    private string _iconSpriteNameFormat = "icon_{0}";
    private string __titleSpriteNameFormat = "title_{0}";

    /// <summary>
    /// 初期設定
    /// </summary>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        _param = listItemParam as Param;
        if (_param == null)
        {
            return;
        }
        var reportData = MasterDataManager.GetWeatherReportData(_param.reportDate);
        if (reportData == null) return;
        var seasonData = MasterDataManager.GetReportSeason(reportData.seasonId);
        if (seasonData == null) return;

        // The icon and title names both use the lowercased weather attribute name, in "icon_{0}"
        // and "title_{0}".
        _icon.UpdateSpriteName(string.Format(_iconSpriteNameFormat, reportData.weatherAttribute.ToString().ToLower()));
        _title.UpdateSpriteName(string.Format(__titleSpriteNameFormat, reportData.weatherAttribute.ToString().ToLower()));

        // The season start is checked first, so if it falls on the Koshien start day, the
        // off-season colour wins.
        if (_param.reportDate.Date == seasonData.startedAt.Date)
        {
            _dateBgColor.ColorName = "weekly_date_bg_season_off";
        }else if(_param.reportDate.Date == seasonData.koshienStartedAt.Date){
            _dateBgColor.ColorName = "weekly_date_bg_season_koshien";
        }
        else
        {
            _dateBgColor.ColorName = "weekly_date_bg_season_league";
        }
        // Every item set up here uses the other-day look; nothing here turns on _today.
        _today.SetActive(false);
        _otherDay.SetActive(true);
        _monthLabel.text = _param.reportDate.Month.ToString();
        _dayLabel.text = _param.reportDate.Day.ToString();
   
    }
}
