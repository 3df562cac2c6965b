/*
 * Shows event rewards for showdown levels. GetOwnData asks the showdown service for the player's
 * level and stores it in _level. On success it adds EventRewardContentScene and then completes
 * initialization. On failure it completes initialization first and then hands the error to
 * SystemMessageManager. Reward sections come from the master data for this event, and products
 * come from the master data for each section.
 */
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using System.Collections.Generic;

public class EventRewardShowdownLevelScene : EventRewardSceneBase
{
    /// <summary>
    /// Stays null until the showdown service answers, and also when the request fails, so
    /// GetPointValue returns 0 in those cases.
    /// </summary>
    private int? _level = null;

    public override string GetHeader()
    {
        return Localization.instance.Get("header_event_level_reward");
    }

    public override string GetPointUnit()
    {
        return string.Empty;
    }

    public override string GetPointPrefix()
    {
        return Localization.instance.Get("event_ranking_showdown_level_unit");
    }

    protected override void GetOwnData()
    {
        ShowdownServiceGenerated.New().UserShowdownLevel(eventId,
            level => {
                _level = level;
                Beltelio.Singleton<SceneManager>.Instance.AddScene<EventRewardContentScene>(null, this);
                CallCompleteInitAsync();
            },
            meta => {
                CallCompleteInitAsync();
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
            });
    }

    public override long GetPointValue()
    {
        // If the service returned level 12, this returns 12. Before an answer, or after an error,
        // it returns 0.
        return _level != null ? (long)_level : 0;
    }

    public override string GetPointValueName() {
        return Localization.instance.Get("event_ranking_reward_showdown_level_point_value_name");
    }

    public override List<EventSectionBase> GetEventSections()
    {
        // Keeps only the incentive sections of this event. They are then copied one by one into a
        // list of the base type, because a List of the derived type can't be returned as the base
        // list.
        var incentives = MasterDataManager.showdownLevelIncentiveSections.FindAll(
            s => s.eventId == eventId
        );
        var sections = new List<EventSectionBase>();
        foreach (var incentive in incentives) sections.Add(incentive);
        return sections;
    }

    public override List<EventSectionProductBase> GetEventSectionProducts(int sectionId)
    {
        // Matches products by their section id alone; the event id is not checked here.
        var incentives = MasterDataManager.showdownLevelIncentiveSectionProducts.FindAll(
            p => p.showdownLevelIncentiveSectionId == sectionId
        );
        var sections = new List<EventSectionProductBase>();
        foreach (var incentive in incentives) sections.Add(incentive);
        return sections;
    }
}
