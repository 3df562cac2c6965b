/*
 * Handles the farm team calls: moving the user to a team with FarmTransfer, and registering,
 * reading, cancelling and listing farm appeals. Each call sends its request through
 * ApplicationLogic.Instance.Execute and calls onSuccess or onFailure according to
 * metadata.isSuccess. FarmTransfer writes the new team and related user data into MyUserData
 * before onSuccess runs. FarmAppealListInfo stores its list in the team appeal board service's
 * state instead of passing it to the callback.
 */
using System;
using System.Collections.Generic;

using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class TeamFarmService : TeamFarmServiceGenerated
    {
        public override void FarmTransfer(int teamId, OnSuccessFarmTransfer onSuccess, OnFailure onFailure)
        {
            TeamFarmTransferRequest request = new TeamFarmTransferRequest();
            request.parameters.Add("team_id", teamId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamFarmTransferResponse response = metadata.backendResult.responseObject.GetContent<TeamFarmTransferResponse>();
                    // Everything the transfer changes is written into MyUserData before onSuccess,
                    // so the callback and any other reader of MyUserData see the new team.
                    MyUserData data = MyUserData.Instance;
                    data.UpdateUserTeamData(response.team);
                    // The tutorial phase, game items, equipment sets and unlocked cuties are
                    // replaced only when the reply carries them; a null field keeps the current
                    // value.
                    if (response.userTutorialPhase != null)
                    {
                        data.userTutorialPhase = response.userTutorialPhase;
                    }
                    if (response.userGameItems != null)
                    {
                        data.UpdateUserGameItemData(response.userGameItems);
                    }
                    if (response.userGameItemEquipmentSetList != null)
                    {
                        data.UpdateGameItemEquipmentSetList(response.userGameItemEquipmentSetList);
                    }
                    // Unlike the optional fields around them, players and the cutie change info
                    // are always written, with no null check.
                    data.UpdatePlayersData(response.myPlayers);
                    data.UpdateCutieChangeInfo(response.cutieChangeInfo);
                    if (response.userUnlockedCuties != null)
                    {
                        data.UpdateUserUnlockCuties(response.userUnlockedCuties);
                    }
                    // The farm league id from the reply replaces the one kept in MyUserData.
                    data.farmLeagueId = response.farmLeagueId;
                    // The team, ranking, players, request status, background image number and
                    // questionnaire flag go to onSuccess straight from the reply; of these, only
                    // the team is stored above.
                    onSuccess(response.team, response.seasonTeamRanking, response.players, response.teamMemberRequestStatus, response.backgroundImageNumber, response.hasTeamQuestionnaire);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void FarmAppealRegister(int leagueID, System.Collections.Generic.List<int> answerIds, string appeal, OnSuccessFarmAppealRegister onSuccess, OnFailure onFailure)
        {
            TeamFarmAppealRegisterRequest request = new TeamFarmAppealRegisterRequest();
            request.parameters.Add("league_id", leagueID);
            // The answer id list is added as the list itself, next to the league id and the appeal
            // text.
            request.parameters.Add("answer_ids", answerIds);
            request.parameters.Add("appeal", appeal);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamFarmAppealRegisterResponse response = metadata.backendResult.responseObject.GetContent<TeamFarmAppealRegisterResponse>();
                    // The registered appeal info is handed on and not stored anywhere.
                    onSuccess(response.teamAppealInfo);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void FarmAppealInfo(OnSuccessFarmAppealInfo onSuccess, OnFailure onFailure)
        {
            TeamFarmAppealInfoRequest request = new TeamFarmAppealInfoRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamFarmAppealInfoResponse response = metadata.backendResult.responseObject.GetContent<TeamFarmAppealInfoResponse>();
                    onSuccess(response.teamAppealInfo);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void FarmAppealCancel(OnSuccessFarmAppealCancel onSuccess, OnFailure onFailure)
        {
            TeamFarmAppealCancelRequest request = new TeamFarmAppealCancelRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // Cancelling stores nothing; success only signals the caller.
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void FarmAppealListInfo(int leagueID, OnSuccessFarmAppealListInfo onSuccess, OnFailure onFailure)
        {
            TeamFarmAppealListInfoRequest request = new TeamFarmAppealListInfoRequest();
            request.parameters.Add("league_id", leagueID);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamFarmAppealListInfoResponse response = metadata.backendResult.responseObject.GetContent<TeamFarmAppealListInfoResponse>();
                    // The list goes into the state reached through
                    // TeamAppealBoardServiceGenerated.New(), so onSuccess receives no data, and
                    // callers read the boards from that state.
                    TeamAppealBoardServiceGenerated.New().GetState().farmTeamAppealBoards = response.teamAppealInfos;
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
