/*
 * Applies a team event cheer result on the corps screen. Setup parses the result and records it in
 * two places: the corps state, which is then saved for resume, and the user data. Execute later
 * plays the default animation and points the cheer viewer at that stored cheer, so Setup must run
 * before it.
 */
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Newtonsoft.Json;

public class CardEventCheerCorps : CardEventCheer
{
    private CorpsController _corpsControler;

    protected override AnimationPrefab cardSmokeAnimation
    {
        // Reads through the controller, so it is only valid between Setup and OnDestroy.
        get { return _corpsControler.uiController.cardSmokeAnimation; }
    }

    public override bool CanUse()
    {
        return true;
    }

    public void Setup(CorpsController corpsControler, object cardResult)
    {
        _corpsControler = corpsControler;
        Setup(_corpsControler.uiController.cardRoot, _corpsControler.uiController.cardImagePrefab);
        // cardResult is parsed from its string form, so its ToString must yield the JSON of the
        // cheer result.
        var result = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());
        this.result = result;

        var corpsState = CorpsLogic.GetState();
        corpsState.AddOrUpdateTeamEventCheer(result.teamEventCheer);
        corpsState.SaveResumeData();
        MyUserData.Instance.AddOrUpdateTeamEventCheer(result.teamEventCheer);
    }

    protected override void Execute()
    {
        DefaultAnimation(() =>
        {
            var corpsState = CorpsLogic.GetState();
            var eventCheerViewer = _corpsControler.uiController.eventCheerViewer;
            eventCheerViewer.Setup(corpsState.teamEventCheer);
            // A hidden viewer is opened; one already showing only refreshes its remaining time, so
            // repeated cheers do not reopen it.
            if (!eventCheerViewer.isShow)
            {
                eventCheerViewer.Show();
            }
            else
            {
                eventCheerViewer.ChangeRemainingTime();
            }
            OnFinish();
        });
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _corpsControler = null;
    }
}
