/*
 * Loads the team's kickout nominees and sends accept or cancel for one nomination, keeping the
 * results in a TeamKickoutState held by StateManager. KickoutNomineeList fills the state's nominee
 * list and its total accept count. Accept and cancel hand the reply's nominee to
 * UpdateKickoutNominee under the id they sent. Because onSuccess takes no arguments, callers read
 * the results from GetState().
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
    public class TeamKickoutService : TeamKickoutServiceGenerated
    {
        /// <summary>
        /// Creates and registers an empty TeamKickoutState on first use, so every call here shares
        /// one state.
        /// </summary>
        public TeamKickoutState GetState()
        {
            TeamKickoutState state = StateManager.Instance.GetState<TeamKickoutState>();
            if (state == null)
            {
                state = new TeamKickoutState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void KickoutNomineeList(OnSuccessKickoutNomineeList onSuccess, OnFailure onFailure)
        {
            TeamKickoutNomineeListRequest request = new TeamKickoutNomineeListRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamKickoutNomineeListResponse response = metadata.backendResult.responseObject.GetContent<TeamKickoutNomineeListResponse>();
                    TeamKickoutState state = GetState();
                    // A missing total is stored as 0: null gives 0 and 4 gives 4.
                    state.totalAcceptCount = response.totalAcceptedCount.HasValue ? response.totalAcceptedCount.Value : 0;
                    // The whole nominee list is replaced by the list in the reply.
                    state.teamKickoutNominees = response.teamKickoutNominees;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void KickoutAccept(int teamKickoutNominationId, OnSuccessKickoutAccept onSuccess, OnFailure onFailure)
        {
            TeamKickoutAcceptRequest request = new TeamKickoutAcceptRequest();
            request.parameters.Add("team_kickout_nomination_id", teamKickoutNominationId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamKickoutAcceptResponse response = metadata.backendResult.responseObject.GetContent<TeamKickoutAcceptResponse>();
                    // The id sent in the request picks which nominee the reply's data updates, so
                    // the same id links the request and the state.
                    GetState().UpdateKickoutNominee(teamKickoutNominationId, response.teamKickoutNominee);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void KickoutCancel(int teamKickoutNominationId, OnSuccessKickoutCancel onSuccess, OnFailure onFailure)
        {
            TeamKickoutCancelRequest request = new TeamKickoutCancelRequest();
            request.parameters.Add("team_kickout_nomination_id", teamKickoutNominationId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamKickoutCancelResponse response = metadata.backendResult.responseObject.GetContent<TeamKickoutCancelResponse>();
                    // Cancel updates the nominee the same way that accept does; totalAcceptCount
                    // is not changed by either call.
                    GetState().UpdateKickoutNominee(teamKickoutNominationId, response.teamKickoutNominee);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
