/*
 * Registration scene that lists the teams recommended for the main player's position type.
 * Choosing a team stores it through the register service and slides to the confirmation scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Obtero.Service;
using Obtero.Models.Data;

public class RegisterTeamRecommendScene : SceneRoot
{
    [SerializeField] GameObject _selectTeamRoot;
    [SerializeField] ListContainer teamListContent;

    public override void InitAsync( Action onComplete )
    {
        // Base initialization with onComplete is reached on both paths: after the list is filled
        // on success, or just before the error is reported on failure.
        RegisterServiceGenerated.New().TeamRecommend(
            MyUserData.Instance.mainPlayer.positionType,
            (teams) => 
            {
                OnGetTeamsFinish( onComplete, teams );
            },
            (metadata) =>
            {
                base.InitAsync( onComplete );
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError( metadata );
            }
            );
    }

    void OnGetTeamsFinish( Action onComplete, List<TeamLargeData> teams )
    {
        foreach ( TeamLargeData team in teams )
        {
            teamListContent.Add<TeamListItem>( new ListItemParam( team, OnItemSelect ) );
        }
        teamListContent.Reposition( true );

        base.InitAsync( onComplete );
    }

    public override void Format()
    {
        base.Format();

        teamListContent.Clear();
    }

    void OnItemSelect( object val )
    {
        // The cast relies on every list item being created with a TeamLargeData value, as
        // OnGetTeamsFinish does.
        TeamLargeData team = (TeamLargeData)val;
        RegisterServiceGenerated.New().SetTeam( team );
        SlideToScene<RegisterTeamConfirmScene>( SlideObject.SlideDirection.Left );
    }

    void OnOtherTeamButtonClick()
    {
        SlideToScene<RegisterPrefectureScene>( SlideObject.SlideDirection.Left );
    }
}
