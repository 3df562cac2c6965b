using Beltelio;
using Obtero.Logic;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// Shared base for the team farm screens: back navigation under the Town tab.
/// </summary>
public class TeamFarmSceneBase : SceneRoot
{
    public override void Awake()
    {
        // The header, navigation and the steps' parent scene (with its speech bar) come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "TeamFarmScene" };
        base.Awake();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    public override void OnGlobalNaviBack()
    {
        Singleton<SceneManager>.Instance.BackScene();
    }

    protected void PlayCharacterMessage(string message)
    {
        TeamFarmScene teamFarmScene = Singleton<SceneManager>.Instance.GetScene<TeamFarmScene>();
        // The message is skipped when TeamFarmScene is not loaded.
        if (teamFarmScene != null)
        {
            teamFarmScene.PlayCharacterMessage(message);
        }
    }
}
