/*
 * Handles voting to remove team members. KickoutNomineeList loads the nominees and the voting
 * condition into TeamVotingKickoutState. KickoutAccept and KickoutCancel then each replace one
 * nominee in that state with the copy the server returns. Because of this, the list must be loaded
 * before accept or cancel results have an entry to update.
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
    public class TeamVotingKickoutService : TeamVotingKickoutServiceGenerated
    {
        /// <summary>
        /// Returns the shared TeamVotingKickoutState, creating and registering it with StateManager
        /// on first use.
        /// </summary>
        public TeamVotingKickoutState GetState()
        {
            TeamVotingKickoutState state = StateManager.Instance.GetState<TeamVotingKickoutState>();
            if (state == null)
            {
                state = new TeamVotingKickoutState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void KickoutNomineeList(OnSuccessKickoutNomineeList onSuccess, OnFailure onFailure)
        {
            // This request carries no parameters.
            TeamVotingKickoutNomineeListRequest request = new TeamVotingKickoutNomineeListRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamVotingKickoutNomineeListResponse response = metadata.backendResult.responseObject.GetContent<TeamVotingKickoutNomineeListResponse>();
                    TeamVotingKickoutState state = GetState();
                    // Nominees and condition are overwritten together, so both always come from
                    // the same response.
                    state.teamVotingKickoutNominees = response.nominees;
                    state.teamVotingKickoutCondition = response.condition;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void KickoutAccept(long userId, OnSuccessKickoutAccept onSuccess, OnFailure onFailure)
        {
            TeamVotingKickoutAcceptRequest request = new TeamVotingKickoutAcceptRequest();
            // The user id is the only parameter of the vote.
            request.parameters.Add("user_id", userId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamVotingKickoutAcceptResponse response = metadata.backendResult.responseObject.GetContent<TeamVotingKickoutAcceptResponse>();
                    // The nominee is located by the userId captured from the call's argument, not
                    // by a field of the response, and is replaced with the returned nominee.
                    GetState().UpdateVotingKickoutNominee(userId, response.nominee);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void KickoutCancel(long userId, OnSuccessKickoutCancel onSuccess, OnFailure onFailure)
        {
            TeamVotingKickoutCancelRequest request = new TeamVotingKickoutCancelRequest();
            request.parameters.Add("user_id", userId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamVotingKickoutCancelResponse response = metadata.backendResult.responseObject.GetContent<TeamVotingKickoutCancelResponse>();
                    // Cancelling updates state exactly as accepting does; only the endpoint
                    // differs.
                    GetState().UpdateVotingKickoutNominee(userId, response.nominee);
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
