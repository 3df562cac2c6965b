/*
 * Handles join requests and admin changes for a team: sending and cancelling a request, listing
 * incoming requests, accepting or rejecting one, reading the user's own request status, and
 * handing the admin role to another user. Each call sends its request through
 * ApplicationLogic.Instance.Execute and calls onSuccess or onFailure according to
 * metadata.isSuccess. Only accepting a request and changing the admin write the reply's team into
 * MyUserData. The other calls pass data on or only signal success.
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
    public class TeamMemberService : TeamMemberServiceGenerated
    {
        /// <summary>
        /// ListRequest sends this as sort_column by its int value; for example, PlayerRank is sent
        /// as 2.
        /// </summary>
        public enum SortColumn
        {
            CreatedAt = 1,
            PlayerRank = 2,
        }

        public override void Request(int teamId, OnSuccessRequest onSuccess, OnFailure onFailure)
        {
            TeamMemberRequestRequest request = new TeamMemberRequestRequest();
            // Only the target team id is sent, and success carries no data back.
            request.parameters.Add("team_id", teamId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void CancelRequest(OnSuccessCancelRequest onSuccess, OnFailure onFailure)
        {
            TeamMemberCancelRequestRequest request = new TeamMemberCancelRequestRequest();
            // Nothing is sent besides the request itself, and success only signals the caller.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ListRequest(System.Nullable<int> page, Const.FieldingPositionType positionType, Const.SortOrder sortOrder, TeamMemberService.SortColumn sortColumn, OnSuccessListRequest onSuccess, OnFailure onFailure)
        {
            TeamMemberListRequestRequest request = new TeamMemberListRequestRequest();
            // A null page leaves page out of the request. Position, sort order and sort column are
            // always sent as ints; for example, SortColumn.CreatedAt is sent as 1.
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("position_type", (int)positionType);
            request.parameters.Add("sort_order", (int)sortOrder);
            request.parameters.Add("sort_column", (int)sortColumn);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamMemberListRequestResponse response = metadata.backendResult.responseObject.GetContent<TeamMemberListRequestResponse>();
                    // The list info from the reply is passed on and not stored.
                    onSuccess(response.listInfo);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void AcceptRequest(int requestId, OnSuccessAcceptRequest onSuccess, OnFailure onFailure)
        {
            TeamMemberAcceptRequestRequest request = new TeamMemberAcceptRequestRequest();
            request.parameters.Add("request_id", requestId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamMemberAcceptRequestResponse response = metadata.backendResult.responseObject.GetContent<TeamMemberAcceptRequestResponse>();
                    // The reply's team replaces the one held in MyUserData before onSuccess runs,
                    // and onSuccess itself receives no data.
                    MyUserData.Instance.UpdateUserTeamData(response.team);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void RejectRequest(int requestId, OnSuccessRejectRequest onSuccess, OnFailure onFailure)
        {
            TeamMemberRejectRequestRequest request = new TeamMemberRejectRequestRequest();
            request.parameters.Add("request_id", requestId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // Rejecting stores nothing locally; the caller is only told that it succeeded.
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void StatusForRequest(OnSuccessStatusForRequest onSuccess, OnFailure onFailure)
        {
            TeamMemberStatusForRequestRequest request = new TeamMemberStatusForRequestRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamMemberStatusForRequestResponse response = metadata.backendResult.responseObject.GetContent<TeamMemberStatusForRequestResponse>();
                    // The four status fields are passed on as separate arguments, and none of them
                    // is stored.
                    onSuccess(response.isRequested, response.requestedTeam, response.isContinuable, response.unacceptableReasonList);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ChangeAdminUser(long userId, OnSuccessChangeAdminUser onSuccess, OnFailure onFailure)
        {
            TeamMemberChangeAdminUserRequest request = new TeamMemberChangeAdminUserRequest();
            // The user id is sent under target_user_id, not user_id.
            request.parameters.Add("target_user_id", userId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamMemberChangeAdminUserResponse response = metadata.backendResult.responseObject.GetContent<TeamMemberChangeAdminUserResponse>();
                    // As in AcceptRequest, the reply's team replaces MyUserData's team before
                    // onSuccess, so the new admin is already visible when the callback runs.
                    MyUserData.Instance.UpdateUserTeamData(response.team);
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
