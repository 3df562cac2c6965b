/*
 * Lays out one month as a seven-column calendar of DailyWeatherItem cells. SetUp pads the grid
 * with null-date cells before day 1 (back to Sunday) and after the month's last day (up to
 * Saturday), fills the list container and sizes the background from the row count. A coroutine
 * then copies the laid-out cells under a new child object and destroys the container. SetUp
 * appends to _paramList without clearing it, so Format must run before the item is set up again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// 月別天気表示リストアイテム
/// </summary>
public class MonthlyWeatherItem : ListItemBase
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

    [SerializeField]
    private UILabel _yearLabel;
    [SerializeField]
    private UILabel _monthNumberLabel;
    [SerializeField]
    private UILabel _monthTextLabel;
    [SerializeField]
    private ListContainer _dailyWeatherListContainer;
    [SerializeField]
    private UISprite _background;
    private List<DailyWeatherItem.Param> _paramList = new List<DailyWeatherItem.Param>();
    private Param _param;

    /// <summary>
    /// 日の数に合わせて背景も変更する
    /// </summary>
    private Dictionary<int, int> backgroundHeight = new Dictionary<int, int>()
    {
        {4,780},
        {5,922},
        {6,1065},
    };

    public override void Awake()
    {
        // The prefab's day list held a DailyWeatherItem prefab in a table of seven columns, a week a row.
        _dailyWeatherListContainer.SetListItemPrefab(Resources.Load<DailyWeatherItem>("DailyWeatherItem"));
        // Seven columns make each row one week, Sunday to Saturday, which the padding in SetUp
        // depends on.
        _dailyWeatherListContainer.table.columns = 7;
        base.Awake();
    }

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
        _yearLabel.text = _param.reportDate.Year.ToString();
        _monthNumberLabel.text = _param.reportDate.Month.ToString();
        _monthTextLabel.text = _param.reportDate.ToString("MMM");

        // 表示するフラグメント数
        var selectMothStart = new DateTime(_param.reportDate.Year, _param.reportDate.Month, 1);
        var selectMonthEnd = selectMothStart.AddMonths(1).AddDays(-1);

        // 1日仕様を考慮したスタートする前のフラグメントリスト
        for (int i = 0; i < (int)selectMothStart.DayOfWeek; i++)
        {
            _paramList.Add(new DailyWeatherItem.Param(Beltelio.Util.DateTimeUtil.Null));
        }

        // 指定月分のフラグメント
        for(int i=0;i<=(selectMonthEnd-selectMothStart).Days;i++){
            _paramList.Add(new DailyWeatherItem.Param(selectMothStart.AddDays(i)));
        }

        // 月末までのフラグメント
        for (int i = 0; i < 6-(int)selectMonthEnd.DayOfWeek; i++)
        {
            _paramList.Add(new DailyWeatherItem.Param(Beltelio.Util.DateTimeUtil.Null));
        }

        _dailyWeatherListContainer.Set<DailyWeatherItem, DailyWeatherItem.Param>(_paramList);
        _dailyWeatherListContainer.Reposition();
        // The padding makes the cell count a multiple of 7. For example, a 31-day month starting
        // on a Wednesday has 3 + 31 + 1 = 35 cells, which is 5 rows, so the background height
        // becomes 922.
        var rows = _dailyWeatherListContainer.Count / _dailyWeatherListContainer.table.columns;
        int height = 0;
        if(backgroundHeight.TryGetValue(rows,out height)){
            _background.height = height;
        }
        StartCoroutine(CoUpdateDailyWeatherList());
    }

    public override void Format()
    {
        if(_dailyWeatherListContainer!=null){
            _dailyWeatherListContainer.Clear();
        }
        if(_paramList!=null){
            _paramList.Clear();
        }
        base.Format();
    }

    private IEnumerator CoUpdateDailyWeatherList(){

        // The copy waits one frame after Reposition.
        yield return null;
        var dailyWeatherList = new GameObject("dailyWeatherList");
        dailyWeatherList.transform.SetParent(this.gameObject.transform);
        dailyWeatherList.transform.localPosition = Vector3.zero;
        dailyWeatherList.transform.localScale = Vector3.one;
        for (int i = 0; i < _dailyWeatherListContainer.Count; i++)
        {
            var item =_dailyWeatherListContainer.GetItemAt(i);
            // worldPositionStays true keeps each copy at the world position its original cell had
            // in the table.
            Instantiate(item,dailyWeatherList.transform,true);
        }

        // Only the copies under dailyWeatherList remain on screen after this.
        Destroy(_dailyWeatherListContainer.gameObject);
    }
}
