/*
 * Shows the day number of one calendar list entry. SetUp reads the entry's Param from the list
 * item parameter, and Param counts days from the event start, so the start date itself is day 1.
 */
using UnityEngine;
using System;
using Obtero.Models.Data;

public class DuelGameCalenderItem : ListItemBase {
    [SerializeField]
    private TabItemBase _tabItem = null;

    [SerializeField]
    private NumberImage _dayNum = null;

    public TabItemBase tabItem {
        get { return _tabItem; }
    }

    public Param param { get; set; }

    public override void SetUp(ListItemParam listItemParam) {
        base.SetUp(listItemParam);

        param = (Param)listItemParam.val;

        _dayNum.SetNumber(param.GetDays());
    }

    public class Param : ListItemParam {

        public Param(EventLargeData eventData, DateTime date) {
            this.eventData = eventData;
            this.date = date;
        }

        public EventLargeData eventData { get; private set; }

        public DateTime date { get; private set; }

        public int GetDays() {
            // Example: start on the 3rd, date on the 5th gives a 2-day span plus 1, so day 3;
            // TimeSpan.Days counts whole days only.
            return (date - eventData.startAt).Days + 1;
        }
    }

}
