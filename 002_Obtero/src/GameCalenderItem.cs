using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using System;
using UnityEngine;

public class GameCalenderItem : ListItemBase
{
    /// <summary>リストタブ</summary>
    [SerializeField] private TabItemBase _tabItem;

    /// <summary>月</summary>
    [SerializeField] private NumberImage _monthNum;

    /// <summary>日</summary>
    [SerializeField] private NumberImage _dayNum;

    public TabItemBase tabItem
    {
        get
        {
            return _tabItem;
        }
    }

    public DateTime date { get;set; }

    public override void Awake()
    {
        // The prefab carried the day's tab, an image tab on the item itself.
        if (_tabItem == null) _tabItem = gameObject.AddComponent<TabItemImage>();
        base.Awake();
    }

    /// <summary>
    /// リストアイテムの設定
    /// </summary>
    /// <param name="listItemParam"></param>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        // The list item's val must hold a boxed DateTime; any other type throws on the cast.
        date = (DateTime)listItemParam.val;

        // Only month and day are shown; the year is kept in date alone.
        _monthNum.SetNumber(date.Month);
        _dayNum.SetNumber(date.Day);

    }
}
