/*
 * Adds a remaining-time label to the HP gauge for team multi raids. Init shows the time at once
 * and then refreshes it every second by method name through InvokeRepeating, and Format cancels
 * that repeat.
 */
using UnityEngine;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Models.Data;

public class MiniGameMultiRaidHitPointGauge : MiniGameHitPointGauge 
{
    [SerializeField]
    private UILabel _remainTime;

    private TeamMultiRaidLargeData _teamMultiRaid;

    public override void Init()
    {
        base.Init();

        RaidTeamState state = RaidTeamServiceGenerated.New().GetState();
        _teamMultiRaid = state.teamMultiRaid;

        // Nothing repeats when the label or raid data is missing.
        if (_remainTime != null && _teamMultiRaid != null)
        {
            UpdateRemainTime();
            InvokeRepeating("UpdateRemainTime", 1, 1);
        }
    }

    public override void Format()
    {
        base.Format();

        CancelInvoke("UpdateRemainTime");
    }

    private void UpdateRemainTime()
    {
        _remainTime.text = _teamMultiRaid.GetRemainTimeText();
    }
}
