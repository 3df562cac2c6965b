/*
 * Carries story info for the team selection tutorial across screens.
 */
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

/// <summary>
/// 球団選択のチュートリアルステート
/// </summary>
public class SelectTeamTutorialState : Obtero.Models.State.IBaseState
{
    public TutorialTeamSelectStoryInfoData storyInfo;

    public SelectTeamTutorialState()
    {
    }
}
