/*
 * Sets up a scene shown with CommonScene: a localized header in the title-with-background style,
 * back navigation on the town tab, and a help button that opens the help page at the episode
 * anchor.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;

public class KoshienWinningTeamFriendshipEpisodeContributionScene : SceneRoot 
{
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // as the scene file wired: the help button
        WireTaps("OnTapHelpButton");
        base.Awake();
    }

    public override string GetHeader() {
        return Localization.instance.Get("header_koshien_winning_team_friendship_episode_contribution");
    }
    public override CommonScene.HeaderType GetHeaderType() {
        return CommonScene.HeaderType.TitleWithBackground;
    }
    protected override CommonScene.NaviType GetNaviType() {
        return CommonScene.NaviType.NaviWithBack;
    }
    public override CommonScene.NaviTab GetNaviTab() {
        return CommonScene.NaviTab.Town;
    }
    public override void OnGlobalNaviBack() {
        // Back returns to the previous scene, or opens the town scene when there is none to return
        // to.
        if (!SceneManager.instance.BackScene()) {
            SceneManager.instance.ChangeScene<TownScene>(null);
        }
    }

    void OnTapHelpButton() {
        SceneManager.instance.ChangeScene< HelpDetailScene >(HelpSectionLargeData.AnchorName.AboutEpisode);
    }
}
