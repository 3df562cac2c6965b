/*
 * Wraps the team endpoints: each method builds a request, adds optional values only when they are
 * non-null, and runs it through ApplicationLogic.Instance.Execute. On success the handler unpacks
 * the typed response, writes what it returns into MyUserData or the shared TeamState, and then
 * calls onSuccess. On failure the handler passes the metadata to onFailure unchanged. The two
 * convenience overloads take some of their arguments from TeamState, so an earlier call must have
 * filled that state first.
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
    public class TeamService : TeamServiceGenerated
    {
        /// <summary>
        /// Returns the TeamState registered with StateManager. On the first call it creates and
        /// registers one, so later lookups reuse that object instead of getting a new, empty state
        /// each time.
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

        /// <summary>
        /// The pickup boards without the ones the player chose to hide.
        /// </summary>
        public void PickupBoardListInfo(int? isPrivate, OnSuccessPickupBoardListInfo onSuccess, OnFailure onFailure)
        {
            // The hidden ids come from TeamState.ignorePickupBoardIds and are sent as
            // ignore_team_ids through the overload further down.
            PickupBoardListInfo(isPrivate, GetState().ignorePickupBoardIds, onSuccess, onFailure);
        }

        /// <summary>
        /// Creates the chosen candidate team, with the syllable the candidates were searched by.
        /// </summary>
        public void Create(TeamCandidateInfo candidate, OnSuccessCreate onSuccess, OnFailure onFailure)
        {
            // Reads searchCandidateData from TeamState, so the kana of the preceding candidate
            // search is sent as the syllable. Both candidate and that search data must be present,
            // or this line throws before any request is made.
            Create(candidate.teamId, candidate.teamNameId, candidate.teamNameNum, GetState().searchCandidateData.kana, candidate.blockId, onSuccess, onFailure);
        }

        public override void ChangeSyllable(string syllable, OnSuccessChangeSyllable onSuccess, OnFailure onFailure)
        {
            TeamChangeSyllableRequest request = new TeamChangeSyllableRequest();
            request.parameters.Add("syllable", syllable);
            // The handler branches on metadata.isSuccess; the response body is parsed only on the
            // success path.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamChangeSyllableResponse response = metadata.backendResult.responseObject.GetContent<TeamChangeSyllableResponse>();
                    // The cached team in MyUserData is updated before onSuccess, so the callback
                    // already sees the new syllable.
                    MyUserData.Instance.UpdateUserTeamData(response.team);
                    onSuccess(response.team);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ListCandidateInfo(string kana, System.Nullable<int> blockId, OnSuccessListCandidateInfo onSuccess, OnFailure onFailure)
        {
            TeamListCandidateInfoRequest request = new TeamListCandidateInfoRequest();
            // A null kana or blockId is left out of the parameters entirely rather than sent as an
            // empty value.
            if (kana != null)
            {
                request.parameters.Add("kana", kana);
            }
            if (blockId != null)
            {
                request.parameters.Add("block_id", blockId.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamListCandidateInfoResponse response = metadata.backendResult.responseObject.GetContent<TeamListCandidateInfoResponse>();
                    onSuccess(response.candidateListInfo);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Create(System.Nullable<int> teamId, System.Nullable<int> teamNameId, System.Nullable<long> teamNameNum, string syllable, int blockId, OnSuccessCreate onSuccess, OnFailure onFailure)
        {
            // Of the create parameters, only block_id is always sent; team_id, team_name_id,
            // team_name_num and syllable are each added only when non-null.
            TeamCreateRequest request = new TeamCreateRequest();
            if (teamId != null)
            {
                request.parameters.Add("team_id", teamId.Value);
            }
            if (teamNameId != null)
            {
                request.parameters.Add("team_name_id", teamNameId.Value);
            }
            if (teamNameNum != null)
            {
                request.parameters.Add("team_name_num", teamNameNum.Value);
            }
            if (syllable != null)
            {
                request.parameters.Add("syllable", syllable);
            }
            request.parameters.Add("block_id", blockId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamCreateResponse response = metadata.backendResult.responseObject.GetContent<TeamCreateResponse>();
                    MyUserData.Instance.UpdateUserTeamData(response.team);
                    // onSuccess receives no arguments; the created team reaches the caller only
                    // through MyUserData, updated on the line above.
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void SearchTeamName(System.Nullable<int> page, string kana, System.Nullable<int> prefecture, System.Nullable<int> leagueId, System.Nullable<int> blockId, int sortColumn, int sortType, System.Nullable<bool> isTransferable, OnSuccessSearchTeamName onSuccess, OnFailure onFailure)
        {
            TeamSearchTeamNameRequest request = new TeamSearchTeamNameRequest();
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            if (kana != null)
            {
                request.parameters.Add("kana", kana);
            }
            if (prefecture != null)
            {
                request.parameters.Add("prefecture", prefecture.Value);
            }
            if (leagueId != null)
            {
                request.parameters.Add("league_id", leagueId.Value);
            }
            if (blockId != null)
            {
                request.parameters.Add("block_id", blockId.Value);
            }
            // The sort column and sort type are always sent. Each of the other filters is omitted
            // when it is null.
            request.parameters.Add("sort_column", sortColumn);
            request.parameters.Add("sort_type", sortType);
            if (isTransferable != null)
            {
                // The boolean filter is sent as an integer, for example true becomes 1 and false
                // becomes 0.
                request.parameters.Add("is_transferable", isTransferable.Value ? 1 : 0);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamSearchTeamNameResponse response = metadata.backendResult.responseObject.GetContent<TeamSearchTeamNameResponse>();
                    onSuccess(response.teams);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Transfer(int teamId, OnSuccessTransfer onSuccess, OnFailure onFailure)
        {
            TeamTransferRequest request = new TeamTransferRequest();
            request.parameters.Add("team_id", teamId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // A transfer returns many parts of the user's data. Each optional part is
                    // applied only when the response contains it, so an absent part keeps its
                    // previous value.
                    TeamTransferResponse response = metadata.backendResult.responseObject.GetContent<TeamTransferResponse>();
                    MyUserData data = MyUserData.Instance;
                    data.UpdateUserTeamData(response.team);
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
                    // myPlayers and cutieChangeInfo are passed on without a null check, unlike the
                    // optional parts around them.
                    data.UpdatePlayersData(response.myPlayers);
                    data.UpdateCutieChangeInfo(response.cutieChangeInfo);
                    if (response.userUnlockedCuties != null)
                    {
                        data.UpdateUserUnlockCuties(response.userUnlockedCuties);
                    }
                    // farmLeagueId is nullable, and the stored farmLeagueId changes only when the
                    // response carries a value.
                    if (response.farmLeagueId.HasValue)
                    {
                        data.farmLeagueId = response.farmLeagueId.Value;
                    }
                    // The team and its roster details are passed straight to the caller rather
                    // than stored in state.
                    onSuccess(response.team, response.seasonTeamRanking, response.players, response.teamMemberRequestStatus, response.backgroundImageNumber, response.hasTeamQuestionnaire);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void PickupBoardListInfo(System.Nullable<int> isPrivate, System.Collections.Generic.List<int> ignoreTeamIds, OnSuccessPickupBoardListInfo onSuccess, OnFailure onFailure)
        {
            TeamPickupBoardRequest request = new TeamPickupBoardRequest();
            if (isPrivate != null)
            {
                request.parameters.Add("is_private", isPrivate.Value);
            }
            // ignore_team_ids is always added, whatever list is passed in.
            request.parameters.Add("ignore_team_ids", ignoreTeamIds);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    TeamPickupBoardResponse response = metadata.backendResult.responseObject.GetContent<TeamPickupBoardResponse>();
                    // The boards are stored in TeamState rather than passed to onSuccess, so
                    // callers read them from GetState() afterwards.
                    GetState().UpdateTeamPickupBoardList(response.teamPickupBoards);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ApplyingTeam(bool isFarm, OnSuccessApplyingTeam onSuccess, OnFailure onFailure)
        {
            ApplyingTeamRequest request = new ApplyingTeamRequest();
            // isFarm goes over the wire as 1 or 0.
            request.parameters.Add("is_farm", isFarm ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    ApplyingTeamResponse response = metadata.backendResult.responseObject.GetContent<ApplyingTeamResponse>();
                    onSuccess(response.teamId);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
