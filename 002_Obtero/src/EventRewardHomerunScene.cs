/*
 * Reward scene for derby-sum points. It selects that point type for the totals and sections, and
 * supplies its own header and point unit from localization.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using static Obtero.Const;

public class EventRewardHomerunScene : EventRewardSceneBase
{
    public override EventPointType GetPointType()
    {
        return EventPointType.DerbySumPoint;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_homerun_reward");
    }

    public override string GetPointUnit()
    {
        return Localization.instance.Get("homerun_count_unit");
    }
}
