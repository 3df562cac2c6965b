/*
 * Fetches one page of a team's trophies. The whole response is cached in the shared TrophyState,
 * and only the pager is handed to the caller. GetState creates and registers the state on first
 * use.
 */
using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class TeamTrophyService : TeamTrophyServiceGenerated
    {
        public TrophyState GetState()
        {
            TrophyState state = StateManager.Instance.GetState<TrophyState>();
            if (state == null)
            {
                state = new TrophyState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void List(System.Nullable<int> page, int teamId, OnSuccessList onSuccess, OnFailure onFailure)
        {
            TeamTrophyListRequest request = new TeamTrophyListRequest();
            // page is optional and is left out when null; team_id is always sent.
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("team_id", teamId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamTrophyListResponse response = metadata.backendResult.responseObject.GetContent<TeamTrophyListResponse>();
                    // The full response is saved before onSuccess runs, so the trophy list can be
                    // read from state inside the callback.
                    GetState().SaveTeamTrophyListResponse(response);
                    onSuccess(response.pager);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
