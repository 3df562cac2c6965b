/*
 * Card that installs a team band returned by the server. Setup merges the result into a fresh
 * TeamBandDetailData that the user data and the practice state share. After the default card
 * animation, Execute opens the band viewer, or refreshes it if it is already showing.
 */
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;
using Newtonsoft.Json;
using Obtero.Models;
using Beltelio;
using Obtero.Service;

public class CardTeamBand : CardBase
{
    protected override EaseType cardDefaultEaseType
    {
        get { return EaseType.EaseInOutCubic; }
    }

    public CardTeamBand()
        : base()
    {

    }

    public override void Setup(PracticeController practiceControler, object cardResult)
    {
        base.Setup(practiceControler, cardResult);

        result = JsonConvert.DeserializeObject<CardTeamBandResultData>(cardResult.ToString());

        PracticeState state = PracticeServiceGenerated.New().GetState();
        CardTeamBandResultData resultData = (CardTeamBandResultData)result;
        // One object is assigned to both the user data and the state, so a later change made
        // through either reference is seen by the other.
        TeamBandDetailData teamBand = new TeamBandDetailData();
        teamBand.Merge(resultData.teamBand);
        MyUserData.Instance.teamBand = teamBand;
        state.teamBand = teamBand;
        state.SaveResumeData();
    }

    protected override void Execute()
    {
        DefaultAnimation(() =>
        {
            if (!practiceControler.teamBandViewer.isShow)
            {
                practiceControler.ShowTeamBand(isImmediate: false);
            }
            else
            {
                // A viewer that is already open is refilled from the band stored in Setup, and its
                // remaining time is updated.
                PracticeState state = PracticeServiceGenerated.New().GetState();
                practiceControler.teamBandViewer.Setup(state.teamBand);
                practiceControler.teamBandViewer.ChangeRemainingTime();
            }
            OnFinish();
        });
    }
}
