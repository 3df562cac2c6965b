/*
 * Wraps the scout and appeal board server calls: registering, cancelling and reading the user's
 * own appeal, searching other users' appeals, and sending, cancelling, accepting, rejecting and
 * listing scouts. Every call goes through ApplicationLogic.Instance.Execute and then calls
 * onSuccess or onFailure according to metadata.isSuccess. A ScoutState held by StateManager keeps
 * the search conditions, the last search result and the scout remain count. The search, scout,
 * scout-cancel and scout-list calls refresh that state from each reply. An accepted scout also
 * writes the new team into MyUserData.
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
    public class ScoutService : ScoutServiceGenerated
    {
        /// <summary>
        /// Every call here shares this state. The first call creates an empty ScoutState and
        /// registers it, so the same one is returned afterwards.
        /// </summary>
        public ScoutState GetState()
        {
            ScoutState state = StateManager.Instance.GetState<ScoutState>();
            if (state == null)
            {
                state = new ScoutState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        /// <summary>
        /// ScoutUserAppealScoutListInfo sends this as sort_column by its int value; for example,
        /// TeamName is sent as 2.
        /// </summary>
        public enum ScoutUserAppealScoutListInfoSort
        {
            Date = 1,
            TeamName = 2,
        }

        /// <summary>
        /// A new search by rank and position, with the other conditions cleared.
        /// </summary>
        public void InitSearchAppeal(int? rankId, Const.FieldingPositionType positionType, OnSuccessSearchAppeal onSuccess, OnFailure onFailure)
        {
            // Goes through the state-keeping overload below, so this search also updates the kept
            // conditions and sends the kept user ids.
            SearchAppeal(rankId, positionType, UserAppealBoardLargeData.PlayStyle.None, UserAppealBoardLargeData.TalkType.None, null, onSuccess, onFailure);
        }

        /// <summary>
        /// Keeps the conditions in the state and sends the kept boards' users along, so they stay
        /// in the new result.
        /// </summary>
        public void SearchAppeal(int? rankId, Const.FieldingPositionType positionType, UserAppealBoardLargeData.PlayStyle playStyle, UserAppealBoardLargeData.TalkType talkType, int? blockId, OnSuccessSearchAppeal onSuccess, OnFailure onFailure)
        {
            // The state entry is created or updated before the request is sent, so it holds the
            // new conditions even if the request later fails.
            ScoutState.SearchAppealData data = GetState().CreateOrUpdateSearchAppealData(rankId, positionType, playStyle, talkType, blockId);
            // The position enum is passed as its int value, and GetKeepUserIdList supplies the
            // list that becomes keep_user_ids.
            SearchAppeal(rankId, (int)positionType, playStyle, talkType, blockId, data.GetKeepUserIdList(), onSuccess, onFailure);
        }

        public void Scout(UserAppealBoardDetailData userAppeal, string message, OnSuccessScout onSuccess, OnFailure onFailure)
        {
            // Only the board's id is sent; the rest of the detail object is not used by this call.
            Scout(userAppeal.id, message, onSuccess, onFailure);
        }

        public override void UserAppealRegister(Obtero.Models.Data.UserAppealBoardLargeData.PlayStyle playStyle, Obtero.Models.Data.UserAppealBoardLargeData.TalkType talkType, System.Nullable<int> blockId, string appeal, OnSuccessUserAppealRegister onSuccess, OnFailure onFailure)
        {
            ScoutUserAppealRegisterRequest request = new ScoutUserAppealRegisterRequest();
            request.parameters.Add("play_style", playStyle);
            request.parameters.Add("talk_type", talkType);
            // A null block id leaves block_id out of the request rather than sending an empty
            // value.
            if (blockId != null)
            {
                request.parameters.Add("block_id", blockId.Value);
            }
            request.parameters.Add("appeal", appeal);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ScoutUserAppealRegisterResponse response = metadata.backendResult.responseObject.GetContent<ScoutUserAppealRegisterResponse>();
                    // The registered board comes straight from the reply and is handed on;
                    // ScoutState is not touched.
                    onSuccess(response.userAppealBoard);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void UserAppealCancel(OnSuccessUserAppealCancel onSuccess, OnFailure onFailure)
        {
            ScoutUserAppealCancelRequest request = new ScoutUserAppealCancelRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // Cancelling the user's appeal changes no local state; the caller is only told
                    // that it succeeded.
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Reads the user's own appeal board; the reply is passed on without being kept in
        /// ScoutState.
        /// </summary>
        public override void UserAppealInfo(OnSuccessUserAppealInfo onSuccess, OnFailure onFailure)
        {
            ScoutUserAppealInfoRequest request = new ScoutUserAppealInfoRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ScoutUserAppealInfoResponse response = metadata.backendResult.responseObject.GetContent<ScoutUserAppealInfoResponse>();
                    onSuccess(response.userAppealBoard);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void SearchAppeal(System.Nullable<int> rankId, System.Nullable<int> position, Obtero.Models.Data.UserAppealBoardLargeData.PlayStyle playStyle, Obtero.Models.Data.UserAppealBoardLargeData.TalkType talkType, System.Nullable<int> blockId, System.Collections.Generic.List<long> keepUserIds, OnSuccessSearchAppeal onSuccess, OnFailure onFailure)
        {
            ScoutSearchAppealRequest request = new ScoutSearchAppealRequest();
            // Each nullable filter is sent only when set. For example, rankId null and position 3
            // sends position but no rank_id, while play_style and talk_type are always sent as
            // ints.
            if (rankId != null)
            {
                request.parameters.Add("rank_id", rankId.Value);
            }
            if (position != null)
            {
                request.parameters.Add("position", position.Value);
            }
            request.parameters.Add("play_style", (int)playStyle);
            request.parameters.Add("talk_type", (int)talkType);
            if (blockId != null)
            {
                request.parameters.Add("block_id", blockId.Value);
            }
            // A null list omits keep_user_ids, but an empty list is still sent as an empty list.
            if (keepUserIds != null)
            {
                request.parameters.Add("keep_user_ids", keepUserIds);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ScoutSearchAppealResponse response = metadata.backendResult.responseObject.GetContent<ScoutSearchAppealResponse>();
                    ScoutState state = GetState();
                    // The result is stored through GetOrCreateSearchAppealData, so a search made
                    // directly through this override, without the state-keeping overload, still
                    // gets an entry to hold the boards.
                    state.GetOrCreateSearchAppealData().UpdateUserAppealBoardList(response.userAppealBoards);
                    // The reply's remain count overwrites the kept one, as every scout reply here
                    // that carries a count does.
                    state.scoutRemainCount = response.scoutRemainCount;
                    onSuccess(response.userAppealBoards);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Scout(long userAppealBoardId, string message, OnSuccessScout onSuccess, OnFailure onFailure)
        {
            ScoutRequest request = new ScoutRequest();
            request.parameters.Add("user_appeal_board_id", userAppealBoardId);
            // A null message is left out of the request, while an empty string is still sent.
            if (message != null)
            {
                request.parameters.Add("message", message);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ScoutResponse response = metadata.backendResult.responseObject.GetContent<ScoutResponse>();
                    // The state's count is updated before onSuccess, and the callback also
                    // receives the same count beside the new scout.
                    GetState().scoutRemainCount = response.scoutRemainCount;
                    onSuccess(response.teamScout, response.scoutRemainCount);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ScoutCancel(long teamScoutId, OnSuccessScoutCancel onSuccess, OnFailure onFailure)
        {
            ScoutCancelRequest request = new ScoutCancelRequest();
            request.parameters.Add("team_scout_id", teamScoutId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ScoutCancelResponse response = metadata.backendResult.responseObject.GetContent<ScoutCancelResponse>();
                    // Cancelling a scout returns the new remain count, which is stored the same
                    // way as after sending one.
                    GetState().scoutRemainCount = response.scoutRemainCount;
                    onSuccess(response.scoutRemainCount);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ScoutAccept(long teamScoutId, OnSuccessScoutAccept onSuccess, OnFailure onFailure)
        {
            ScoutAcceptRequest request = new ScoutAcceptRequest();
            request.parameters.Add("team_scout_id", teamScoutId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ScoutAcceptResponse response = metadata.backendResult.responseObject.GetContent<ScoutAcceptResponse>();
                    // An accepted scout changes the user's team, so MyUserData is updated before
                    // onSuccess receives the same team object.
                    MyUserData.Instance.UpdateUserTeamData(response.team);
                    onSuccess(response.team);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ScoutReject(long teamScoutId, OnSuccessScoutReject onSuccess, OnFailure onFailure)
        {
            ScoutRejectRequest request = new ScoutRejectRequest();
            request.parameters.Add("team_scout_id", teamScoutId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // Rejecting changes no local state; onSuccess receives no data.
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ScoutListInfo(OnSuccessScoutListInfo onSuccess, OnFailure onFailure)
        {
            ScoutListInfoRequest request = new ScoutListInfoRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ScoutListInfoResponse response = metadata.backendResult.responseObject.GetContent<ScoutListInfoResponse>();
                    // Listing the scouts also refreshes the kept remain count before the list and
                    // count go to onSuccess.
                    GetState().scoutRemainCount = response.scoutRemainCount;
                    onSuccess(response.teamScouts, response.scoutRemainCount);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ScoutUserAppealScoutListInfo(System.Nullable<int> page, Const.SortOrder sortOrder, ScoutService.ScoutUserAppealScoutListInfoSort sortColumn, OnSuccessScoutUserAppealScoutListInfo onSuccess, OnFailure onFailure)
        {
            ScoutUserAppealScoutListInfoRequest request = new ScoutUserAppealScoutListInfoRequest();
            // A null page leaves page out of the request, while both sort values are always sent.
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            // Both sort values are sent as ints; for example, a sortColumn of Date is sent as 1.
            request.parameters.Add("sort_order", (int)sortOrder);
            request.parameters.Add("sort_column", (int)sortColumn);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ScoutUserAppealScoutListInfoResponse response = metadata.backendResult.responseObject.GetContent<ScoutUserAppealScoutListInfoResponse>();
                    // The scouts are handed on without being stored, and ScoutState is not
                    // touched.
                    onSuccess(response.teamScouts);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
