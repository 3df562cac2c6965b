/*
 * Extension methods that turn each timeline footer position state into fixed layout values: the
 * footer's position, the timeline's position and the timeline's height. Only the y component
 * varies. From Full to Show to Hide, both footer and timeline move down while the timeline grows
 * taller. For example, Show places the footer at y -267 and the timeline at y -210 with a height
 * of 900. Any other enum value gives Vector3.zero for the positions and 1 for the height.
 */
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public static class TeamTimelineFooterPositionExt
{
    /// <summary>
    /// Footer y goes 120, -267, -680 for Full, Show and Hide.
    /// </summary>
    private static readonly Vector3 footerFullPosition = new Vector3(0f, 120f, 0f);
    private static readonly Vector3 footerShowPosition = new Vector3(0f, -267f, 0f);
    private static readonly Vector3 footerHidePosition = new Vector3(0f, -680f, 0f);
    /// <summary>
    /// Timeline y goes 177, -210, -425, always 57 above the footer for Full and Show, and 255 above
    /// it for Hide.
    /// </summary>
    private static readonly Vector3 timelineFullPosition = new Vector3(0f, 177f, 0f);
    private static readonly Vector3 timelineShowPosition = new Vector3(0f, -210f, 0f);
    private static readonly Vector3 timelineHidePosition = new Vector3(0f, -425f, 0f);
    /// <summary>
    /// Heights rise 545, 900, 1020 as the footer moves down.
    /// </summary>
    private static readonly float timelineFullHeight = 545f;
    private static readonly float timelineShowHeight = 900f;
    private static readonly float timelineHideHeight = 1020f;

    public static Vector3 Position(this TeamTimelineFooterPosition self)
    {
        switch (self)
        {
            case TeamTimelineFooterPosition.Full:
                return TeamTimelineFooterPositionExt.footerFullPosition;
            case TeamTimelineFooterPosition.Show:
                return TeamTimelineFooterPositionExt.footerShowPosition;
            case TeamTimelineFooterPosition.Hide:
                return TeamTimelineFooterPositionExt.footerHidePosition;
            default:
                // Values outside the three named states fall back to the origin.
                return Vector3.zero;
        }
    }

    public static Vector3 TimelinePosition(this TeamTimelineFooterPosition self)
    {
        switch (self)
        {
            case TeamTimelineFooterPosition.Full:
                return TeamTimelineFooterPositionExt.timelineFullPosition;
            case TeamTimelineFooterPosition.Show:
                return TeamTimelineFooterPositionExt.timelineShowPosition;
            case TeamTimelineFooterPosition.Hide:
                return TeamTimelineFooterPositionExt.timelineHidePosition;
            default:
                return Vector3.zero;
        }
    }

    public static float TimelineHeight(this TeamTimelineFooterPosition self)
    {
        switch (self)
        {
            case TeamTimelineFooterPosition.Full:
                return TeamTimelineFooterPositionExt.timelineFullHeight;
            case TeamTimelineFooterPosition.Show:
                return TeamTimelineFooterPositionExt.timelineShowHeight;
            case TeamTimelineFooterPosition.Hide:
                return TeamTimelineFooterPositionExt.timelineHideHeight;
            default:
                // The fallback height is 1, not 0, for values outside the three named states.
                return 1f;
        }
    }
}
