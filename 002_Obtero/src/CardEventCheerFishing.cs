/*
 * Fishing-scene variant of the cheer card. It takes its card root, image prefab and smoke
 * animation from a FishingController instead of the practice controller. It writes the cheer into
 * the fishing state and the user data, and on execute shows the cheer in the fishing footer.
 */
using Holoville.HOTween;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.State;
using Newtonsoft.Json;
using Obtero.Models;
using Beltelio;
using Obtero.Service;

public class CardEventCheerFishing : CardEventCheer
{
    FishingController _fishingControler;

    public CardEventCheerFishing()
        : base()
    {

    }

    /// <summary>
    /// Always usable, whatever check the base classes would apply.
    /// </summary>
    public override bool CanUse()
    {
        return true;
    }

    protected override AnimationPrefab cardSmokeAnimation
    {
        get { return _fishingControler.cardSmokeAnimation; }
    }

    public void Setup(FishingController fishingControler, object cardResult)
    {
        _fishingControler = fishingControler;
        // This calls the base overload that takes a root and a prefab, so the practice-state
        // update in CardEventCheer's Setup is not run.
        base.Setup(fishingControler.cardRoot, fishingControler.cardImagePrefab);

        CardTeamEventCheerResultData resultData = JsonConvert.DeserializeObject<CardTeamEventCheerResultData>(cardResult.ToString());
        result = resultData;

        FishingState state = FishingServiceGenerated.New().GetState();
        state.AddOrUpdateTeamEventCheer(resultData.teamEventCheer);
        state.SaveResumeData();
        MyUserData.Instance.AddOrUpdateTeamEventCheer(resultData.teamEventCheer);
    }

    protected override void Execute()
    {
        DefaultAnimation(() =>
        {
            _fishingControler.footer.ShowEventCheer(false);
            OnFinish();
        });
    }
}
