/*
 * Covers the team timeline endpoints, which post a message, fetch history since a sequence number,
 * and poll for updates. Every successful response is merged into timelineData on the TeamState
 * that StateManager holds, the same state TeamService uses. History is the only call that passes
 * true as MergeTimeline's second argument. Each onSuccess carries no data, so callers read the
 * merged timeline from GetState().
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
    public class TeamTimelineService : TeamTimelineServiceGenerated
    {
        /// <summary>
        /// Same lazy create-and-register lookup as in TeamService, for the same TeamState type.
        /// </summary>
        public TeamState GetState()
        {
            TeamState state = StateManager.Instance.GetState<TeamState>();
            if (state == null)
            {
                state = new TeamState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void Submit(int postType, System.Nullable<int> postId, string message, long seqNumber, OnSuccessSubmit onSuccess, OnFailure onFailure)
        {
            TeamTimelineSubmitRequest request = new TeamTimelineSubmitRequest();
            // post_type and seq_number are always sent; post_id and message are added only when
            // non-null.
            request.parameters.Add("post_type", postType);
            if (postId != null)
            {
                request.parameters.Add("post_id", postId.Value);
            }
            if (message != null)
            {
                request.parameters.Add("message", message);
            }
            request.parameters.Add("seq_number", seqNumber);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamTimelineSubmitResponse response = metadata.backendResult.responseObject.GetContent<TeamTimelineSubmitResponse>();
                    // The timelines returned by a submit are merged with false, the same flag
                    // UpdateInfo uses.
                    GetState().timelineData.MergeTimeline(response.teamTimelines, false);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void History(long sinceSeqNumber, OnSuccessHistory onSuccess, OnFailure onFailure)
        {
            TeamTimelineHistoryRequest request = new TeamTimelineHistoryRequest();
            // Asks for entries after sinceSeqNumber, and the result is the only merge made with
            // true.
            request.parameters.Add("since_seq_number", sinceSeqNumber);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamTimelineHistoryResponse response = metadata.backendResult.responseObject.GetContent<TeamTimelineHistoryResponse>();
                    GetState().timelineData.MergeTimeline(response.teamTimelines, true);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void UpdateInfo(long seqNumber, OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            TeamTimelineUpdateInfoRequest request = new TeamTimelineUpdateInfoRequest();
            request.parameters.Add("seq_number", seqNumber);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamTimelineUpdateInfoResponse response = metadata.backendResult.responseObject.GetContent<TeamTimelineUpdateInfoResponse>();
                    GetState().timelineData.MergeTimeline(response.teamTimelines, false);
                    // Besides merging the timelines, polling refreshes the user's unread flag from
                    // the response.
                    MyUserData.Instance.isUnreadTeamTimeline = response.isUnreadTeamTimeline;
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
