/*
 * Fetches a team's member ranking for one position type through ApplicationLogic.Instance.Execute
 * and passes the reply's rankings on without storing them.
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
    public class TeamMemberRankingService : TeamMemberRankingServiceGenerated
    {
        public override void List(int teamId, int positionType, OnSuccessList onSuccess, OnFailure onFailure)
        {
            TeamMemberRankingListRequest request = new TeamMemberRankingListRequest();
            request.parameters.Add("team_id", teamId);
            request.parameters.Add("position_type", positionType);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamMemberRankingListResponse response = metadata.backendResult.responseObject.GetContent<TeamMemberRankingListResponse>();
                    // The position type that was sent is handed back with the result, so a caller
                    // with several requests in flight can tell which position each reply belongs
                    // to.
                    onSuccess(positionType, response.teamMemberRankings);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
