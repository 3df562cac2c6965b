/*
 * Lists the joinable teams in the prefecture chosen on RegisterPrefectureScene and sends the pick
 * on to RegisterTeamConfirmScene. InitAsync fetches teams in one of two ways depending on
 * state.selectedFarm and reduces both results to TeamLargeData. It then fills a list of
 * TeamFarmListItem rows that slides in from the left. Back returns to the prefecture list.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Common;

public class RegisterTeamScene : SceneRoot
{
	#region Properties

    [SerializeField]
    private ListContainer teamListContent;

	#endregion //Properties

	#region Private Methods
	// SceneRoot Methods

	public override void Awake()
	{
		// as the scene file filled: the team row's prefab
		_teamListItem = Resources.Load<TeamFarmListItem>("TeamFarmListItem");
		base.Awake();
	}

	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader ()
	{
		return Localization.instance.Get( "tutorial_team_search_title" );
	}

	protected override CommonScene.NaviType GetNaviType ()
	{
		return CommonScene.NaviType.OnlyBack;
	}

	public override void InitAsync( System.Action onComplete )
	{
        var state = RegisterServiceGenerated.New().GetState();
        if (state.selectedFarm)
        {
            // Farm path: each result wraps a team, which is unwrapped into the same list type the
            // other path returns.
            FarmServiceGenerated.New().FarmSearchByPrefecture(1, state.prefecture.id, 1, 
                (List<FarmTeamAppealNormalData> teamInfos) => {
                    var teams = new List<TeamLargeData>();
                    foreach (var info in teamInfos)
                    {
                        teams.Add(info.team);
                    }
                    Debug.Log("Team Count:" + teams.Count);
                    OnGetTeamsFinish(teams);
                    base.InitAsync(onComplete);
                }
                , (Obtero.Models.Data.Metadata metadata) =>{
                    // On failure the init still completes before the error is shown, and no rows
                    // are added.
                    base.InitAsync(onComplete);
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( metadata );
                }
            );
        }
        else{
            RegisterServiceGenerated.New().TeamSearchForJoin(state.prefecture.id, 
                (List<TeamLargeData> teams) => {               
                    // Here base.InitAsync runs before the list is filled, the reverse of the farm
                    // path.
                    base.InitAsync(onComplete);
                    OnGetTeamsFinish(teams);
                }
                , (Obtero.Models.Data.Metadata metadata) =>{
                    base.InitAsync(onComplete);
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( metadata );
                }
            );
        }
	}

	public override void Format ()
	{
		base.Format();
		teamListContent.Clear();
	}

	private void OnGetTeamsFinish( List<TeamLargeData> teams )
	{
        // Sets the row prefab loaded in Awake before any row is added.
        teamListContent.SetListItemPrefab(_teamListItem);

        foreach (var t in teams)
        {
            // The row's value is the team itself; OnItemSelect casts it back to TeamLargeData.
            teamListContent.Add<TeamFarmListItem>(new ListItemParam(t, OnItemSelect));
        }

        // An empty result still slides, just with no rows.
        teamListContent.StartSlide(SlideObject.SlideDirection.Left);
	}

    private void OnItemSelect( object val )
	{
        TeamLargeData item = (TeamLargeData)val;

        // Stored in the register state, where RegisterTeamConfirmScene reads it as state.team.
        RegisterServiceGenerated.New().SetTeam( item );
        SlideToScene<RegisterTeamConfirmScene>( SlideObject.SlideDirection.Left, null, true );
	}
    /// <summary>
    /// Replaced in Awake by the prefab loaded from Resources, so any Inspector value here is
    /// overwritten.
    /// </summary>
    [SerializeField]
    private ListItemBase _teamListItem;
    #endregion //Private Methods

	#region Top Navi

	public override void OnGlobalNaviBack ()
	{
		Beltelio.Singleton<SceneManager>.Instance.RemoveLastHistory();
		SlideToScene<RegisterPrefectureScene>( SlideObject.SlideDirection.Right, null, true );
	}

	#endregion
}
