/*
 * Wraps a team event cheer card for the event stage. Setup takes its display parts from the stage
 * UI controller and parses the server result into the stage state, the resume data and the user's
 * data. Execute plays the default card animation, then has the controller show the cheer and
 * finishes the card. Setup must run before use, since both the smoke animation getter and Execute
 * read the controller it stores.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;

public class CardEventCheerStage : CardEventCheer
{
    EventStageUIController _uiController;

    public override bool CanUse()
    {
        return true;
    }

    protected override AnimationPrefab cardSmokeAnimation
    {
        get
        {
            return _uiController.cardSmokeAnimation;
        }
    }

    public void Setup(EventStageUIController uiController, object cardResult)
    {
        _uiController = uiController;

        this.Setup(_uiController.cardRoot, _uiController.cardImagePrefab);

        CardTeamEventCheerResultData resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());
        result = resultData;

        var state = this._uiController.GetState();
        state.AddOrUpdateTeamEventCheer(resultData.teamEventCheer);
        state.SaveResumeData();

        MyUserData.Instance.AddOrUpdateTeamEventCheer(resultData.teamEventCheer);
    }

    protected override void Execute()
    {
        // 使用エフェクトを再生した後、発動させる
        DefaultAnimation(() =>
        {
            this._uiController.ExcuteTeamEventCheer();
            OnFinish();
        });
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _uiController = null;
    }
}
