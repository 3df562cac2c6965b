/*
 * Gives an ally avatar slot two extra fly-target transforms, one for each point kind.
 */
using Beltelio.Scene;
using UnityEngine;

public class TeamShowdownAllyAvatarPosition : TeamShowdownAvatarPosition
{
    public Transform teamBattlePointFlyTarget;
    public Transform teamworkPointFlyTarget;
}
