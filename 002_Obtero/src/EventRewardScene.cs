/*
 * Reward scene for BP points with its own localized header; BP is also the base scene's default
 * point type.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.Data;
using static Obtero.Const;

public class EventRewardScene : EventRewardSceneBase
{
    public override EventPointType GetPointType()
    {
        return EventPointType.BP;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_point_reward");
    }
}
