/*
 * Reward scene for kill-count points. It overrides only the point type and the localized header,
 * so the unit and prefix stay empty.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using static Obtero.Const;

public class EventRewardKillCountScene : EventRewardSceneBase
{
    public override EventPointType GetPointType()
    {
        return EventPointType.KillCount;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_kill_count_reward");
    }
}
