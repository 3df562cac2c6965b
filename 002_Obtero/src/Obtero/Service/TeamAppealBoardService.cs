/*
 * Wraps the team appeal board backend calls, each sent through ApplicationLogic.Instance.Execute
 * with its result passed to the callbacks. Only ListInfo touches the shared TeamAppealBoardState.
 * It stores the filter before sending and, on success, stores the returned boards and clears the
 * ignore list. AppealInfo, Cancel and Register leave state unchanged.
 */
using System.Web;
using System.Xml.XPath;
using System.Xml.Serialization;

using UnityEngine;

using Beltelio;
using Beltelio.Logic.Backend;

using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Logic;

namespace Obtero.Service
{
    public class TeamAppealBoardService : TeamAppealBoardServiceGenerated
    {
        public TeamAppealBoardService()
        {
        }

        /// <summary>
        /// Returns the TeamAppealBoardState held by StateManager, creating and registering one on
        /// first use.
        /// </summary>
        public TeamAppealBoardState GetState()
        {
            var state = StateManager.Instance.GetState<TeamAppealBoardState>();
            if (state == null)
            {
                state = new TeamAppealBoardState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void AppealInfo(OnSuccessAppealInfo onSuccess, OnFailure onFailure)
        {
            var request = new TeamAppealBoardAppealInfoRequest();
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<TeamAppealBoardAppealInfoResponse>();
                        // Passes the board through without storing it.
                        onSuccess(response.teamAppealBoard);
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }

        public override void Cancel(OnSuccessCancel onSuccess, OnFailure onFailure)
        {
            var request = new TeamAppealBoardCancelRequest();
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        // Success carries no data; every method here invokes onSuccess and
                        // onFailure without null checks, so both must be supplied.
                        onSuccess();
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }

        public override void ListInfo(UserAppealBoardLargeData.PlayStyle playStyle, UserAppealBoardLargeData.TalkType talkType, int? blockId, OnSuccessListInfo onSuccess, OnFailure onFailure)
        {
            // The filter is stored before the request is sent, so state holds it even if the
            // request fails.
            var state = GetState();
            state.playStyle = playStyle;
            state.talkType = talkType;
            state.blockId = blockId;

            var request = new TeamAppealBoardListInfoRequest();
            request.parameters.Add("play_style", (int)playStyle);
            request.parameters.Add("talk_type", (int)talkType);
            // block_id is sent only when a block is given; a null blockId leaves it out.
            if (blockId != null)
            {
                request.parameters.Add("block_id", blockId);
            }
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<TeamAppealBoardListInfoResponse>();

                        // The stored list is replaced as a whole and the ignore list cleared, so
                        // ids ignored under the previous list do not carry over.
                        state.teamAppealBoards = response.teamAppealBoards;
                        state.ignoreTeamAppealBoardIds.Clear();

                        onSuccess(response.teamAppealBoards);
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }

        public override void Register(UserAppealBoardLargeData.PlayStyle playStyle, UserAppealBoardLargeData.TalkType talkType, string appeal, OnSuccessRegister onSuccess, OnFailure onFailure)
        {
            var request = new TeamAppealBoardRegisterRequest();
            request.parameters.Add("play_style", playStyle);
            request.parameters.Add("talk_type", talkType);
            request.parameters.Add("appeal", appeal);
            ApplicationLogic.Instance.Execute(request,
                delegate (Metadata metadata)
                {
                    if (metadata.isSuccess)
                    {
                        var response = metadata.backendResult.responseObject.GetContent<TeamAppealBoardRegisterResponse>();
                        // The registered board goes back to the caller without being added to
                        // state.teamAppealBoards.
                        onSuccess(response.teamAppealBoard);
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                });
        }
    }
}
