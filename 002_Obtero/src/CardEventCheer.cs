/*
 * Card that applies a team event cheer returned by the server. Setup parses the result and stores
 * the cheer in both the saved practice state and the user data. After the default card animation,
 * Execute opens the cheer viewer, or refreshes it if it is already showing.
 */
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;
using Newtonsoft.Json;
using Obtero.Models;
using Beltelio;
using Obtero.Service;

public class CardEventCheer : CardBase
{
    protected override EaseType cardDefaultEaseType
    {
        get { return EaseType.EaseInOutCubic; }
    }

    public CardEventCheer()
        : base()
    {

    }

    public override void Setup(PracticeController practiceControler, object cardResult)
    {
        base.Setup(practiceControler, cardResult);

        // The raw result is turned into its string form so Json.NET can parse it into the typed
        // cheer result.
        CardTeamEventCheerResultData resultData = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());
        result = resultData;

        PracticeState state = PracticeServiceGenerated.New().GetState();
        state.AddOrUpdateTeamEventCheer(resultData.teamEventCheer);
        state.SaveResumeData();
        MyUserData.Instance.AddOrUpdateTeamEventCheer(resultData.teamEventCheer);
    }

    protected override void Execute()
    {
        DefaultAnimation(() =>
        {
            if (!practiceControler.eventCheerViewer.isShow)
            {
                practiceControler.ShowEventCheer(isImmediate: false);
            }
            else
            {
                // A viewer that is already open is refilled from the state updated in Setup, and
                // its remaining time is refreshed.
                PracticeState state = PracticeServiceGenerated.New().GetState();
                practiceControler.eventCheerViewer.Setup(state.teamEventCheer);
                practiceControler.eventCheerViewer.ChangeRemainingTime();
            }
            OnFinish();
        });
    }
}
