/*
 * Renders one calendar cell of the monthly weather view from a date. SetUp first puts the cell in
 * its no-data look. It switches to the detail view only when the date is set and both the day's
 * weather report and its season are found in master data. It then sets the past-day background and
 * the weekday colour. A season start that is not a practice day is shown as off-season. Any other
 * day gets the weather icon, the Koshien markers, the interleague or league colours and at most
 * one note, chosen in a fixed order of priority.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Common;
using Beltelio.Util;

/// <summary>
/// 日別天気表示用リストアイテム
/// </summary>
public class DailyWeatherItem : ListItemBase
{

    /// <summary>
    /// 用パラメータ
    /// </summary>
    public new class Param:ListItemParam{
        /// <summary>
        /// A date equal to DateTimeUtil.Null marks a padding cell with no day in it;
        /// MonthlyWeatherItem adds these before day 1 and after the month's last day.
        /// </summary>
        public DateTime reportDate;
        public Param(DateTime dateTime){
            this.reportDate = dateTime;
        }
    }

    /// <summary>
    /// 天気が分からないあるいは日付が月をまたいだ場合の表示用
    /// </summary>
    [SerializeField]
    private GameObject _noData;
    /// <summary>
    /// 天気詳細画面用ルート
    /// </summary>
    [SerializeField]
    private GameObject _weatherDetailRoot;
    /// <summary>
    /// 背景
    /// </summary>
    [SerializeField]
    private ColorSelector _bgColor;
    /// <summary>
    /// 過去日の背景
    /// </summary>
    [SerializeField]
    private GameObject _bgPastDay;
    /// <summary>
    /// オフシーズンの背景
    /// </summary>
    [SerializeField]
    private GameObject _bgOffSeason;
    /// <summary>
    /// 天気アイコン
    /// </summary>
    [SerializeField]
    private AssetBundleSprite _icon;
    /// <summary>
    /// 日付
    /// </summary>
    [SerializeField]
    private UILabel _dayLabel;
    /// <summary>
    /// 日付の文字色
    /// </summary>
    [SerializeField]
    private ColorSelector _dayColor;
    /// <summary>
    /// 備考
    /// </summary>
    [SerializeField]
    private ColorSelector _noteColor;
    [SerializeField]
    private UILabel _noteLabel;
    /// <summary>
    /// 矢印
    /// </summary>
    [SerializeField]
    private GameObject _arrow;
    /// <summary>
    /// 甲子園日
    /// </summary>
    [SerializeField]
    private GameObject _koshienDay;
    /// <summary>
    /// 囲み枠の色
    /// </summary>
    [SerializeField]
    private ColorSelector _lineColor;

    private Param _param;
    private string _iconSpriteNameFormat = "icon_{0}";

    /// <summary>
    /// 初期設定
    /// </summary>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // These defaults are set before any check, so every early return below leaves the cell
        // showing _noData, with the detail root hidden and the icon not auto-shown.
        _noData.SetActive(true);
        _weatherDetailRoot.SetActive(false);
        _icon.showAuto = false;

        _param = listItemParam as Param;
        // Padding cells stop here and keep the no-data look.
        if (_param == null || _param.reportDate == DateTimeUtil.Null)
        {
            return;
        }

        var reportData = MasterDataManager.GetWeatherReportData(_param.reportDate);
        if (reportData == null) return;
        var seasonData = MasterDataManager.GetReportSeason(reportData.seasonId);
        if (seasonData == null) return;

        _noData.SetActive(false);
        _weatherDetailRoot.SetActive(true);
        // Today at midnight, so only dates strictly before today count as past. For example, at
        // 14:00 on the 10th, a cell for the 9th shows the past-day background and a cell for the
        // 10th does not.
        var today = new DateTime(DateTimeUtil.Now.Year, DateTimeUtil.Now.Month,DateTimeUtil.Now.Day);
        _bgPastDay.SetActive(DateTime.Compare(today,_param.reportDate) > 0 );
        _dayLabel.text = _param.reportDate.Day.ToString();
        // The weekday colour set here can still be replaced by the Koshien colour further down.
        if (_param.reportDate.DayOfWeek == DayOfWeek.Sunday)
        {
            _dayColor.ColorName = "daily_day_txt_sunday";
        }
        else if (_param.reportDate.DayOfWeek == DayOfWeek.Saturday)
        {
            _dayColor.ColorName = "daily_day_txt_saturday";
        }
        else
        {
            _dayColor.ColorName = "daily_day_txt_normal";
        }

        // The season's first day, unless it is a practice day, shows the off-season background and
        // returns at once. That leaves the icon hidden (showAuto is still false) and skips the
        // markers and the note.
        if (_param.reportDate.Date == seasonData.startedAt.Date && ! seasonData.IsPractice(seasonData.startedAt.Date))
        {
            _bgOffSeason.SetActive(true);
            return;
        }
        else
        {
            _bgOffSeason.SetActive(false);

            // The sprite name is the weather attribute's enum name, lowercased, put into
            // "icon_{0}".
            _icon.UpdateSpriteName(string.Format(_iconSpriteNameFormat, reportData.weatherAttribute.ToString().ToLower()));
            _icon.showAuto = true;

            _koshienDay.SetActive(_param.reportDate.Date == seasonData.koshienStartedAt.Date);
            // The arrow marks the day just before Koshien starts, and _koshienDay marks the start
            // day itself.
            _arrow.SetActive(_param.reportDate.Date == seasonData.koshienStartedAt.Date.AddDays(-1));

            // Both interleague bounds are nullable and must be set. The range includes both end
            // days; any day outside it, or any season without both bounds, uses the normal
            // background and league frame colours.
            if (seasonData.interleagueStartAt != null
                && seasonData.interleagueEndAt != null
                && _param.reportDate.Date >= seasonData.interleagueStartAt
                && _param.reportDate.Date <= seasonData.interleagueEndAt)
            {
                _bgColor.ColorName = "daily_bg_interleague";
                _lineColor.ColorName = "daily_note_bg_interleague";

            }
            else
            {
                _bgColor.ColorName = "daily_bg_normal";
                _lineColor.ColorName = "daily_note_bg_league";
            }

            // Only one note is shown, and the checks run in this order: practice first, then
            // league start, interleague start and Koshien start. A day that matches more than one
            // gets the first match only.
            if (seasonData.IsPractice(_param.reportDate.Date))
            {
                _noteColor.gameObject.SetActive(true);
                _noteColor.ColorName = "bg_game_top_title_practice";
                _noteLabel.text = string.Format(Localization.instance.Get("weather_practice"));
            }
            else if (_param.reportDate.Date == seasonData.GetRealLeagueStartAt().Date)
            {
                _noteColor.gameObject.SetActive(true);
                _noteColor.ColorName = "daily_note_bg_league";
                _noteLabel.text = string.Format(Localization.instance.Get("weather_league"), seasonData.GetSeasonNumber().ToString());
            }
            else if (_param.reportDate.Date == seasonData.interleagueStartAt.GetValueOrDefault(DateTimeUtil.Null).Date)
            {
                _noteColor.gameObject.SetActive(true);
                _noteColor.ColorName = "daily_note_bg_interleague";
                _noteLabel.text = string.Format(Localization.instance.Get("weather_interleague"), seasonData.GetSeasonNumber().ToString());
            }
            else if (_param.reportDate.Date == seasonData.koshienStartedAt.Date)
            {
                _noteColor.gameObject.SetActive(true);
                _noteColor.ColorName = "daily_note_bg_koshien";
                // The Koshien start day also changes the day number's colour, replacing the
                // weekday colour set earlier.
                _dayColor.ColorName = "daily_day_txt_koshien";
                _noteLabel.text = string.Format(Localization.instance.Get("weather_koshien"), seasonData.GetSeasonNumber().ToString());
            }
            else
            {
                _noteColor.gameObject.SetActive(false);
            }
        }
    }
}
