/*
 * Runs a dungeon event against the backend and keeps the run's progress in a DungeonState held by
 * StateManager. GetState supplies that state and makes it on first use. serviceState records the
 * last step that succeeded: Enter, PrepareStart, Start, Complete, or PrepareRevive, after which
 * Revive sets Start again. KeepUpdateInfo copies the team-wide fields that the Enter,
 * PrepareStart, Complete and UpdateInfo replies all carry. Each of those calls therefore also
 * refreshes the teammates, cheering allies, team points, fever and cheers. Physical, player and
 * tutorial changes go to MyUserData instead.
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
    public class DungeonService : DungeonServiceGenerated
    {
        /// <summary>
        /// Returns the registered DungeonState. When none exists, a new one is made and passed to
        /// SetState first, so the result is never null.
        /// </summary>
        public DungeonState GetState()
        {
            DungeonState state = StateManager.Instance.GetState<DungeonState>();
            if (state == null)
            {
                state = new DungeonState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            DungeonEnterRequest request = new DungeonEnterRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // dungeonPlayer from this reply is cloned without a null check, so every
                    // successful reply must carry one. Complete relies on the same thing.
                    DungeonEnterResponse response = metadata.backendResult.responseObject.GetContent<DungeonEnterResponse>();
                    DungeonState state = GetState();
                    state.dungeonPlayer = response.dungeonPlayer;
                    // the battle works on a copy of it
                    state.tempDungeonPlayer = response.dungeonPlayer.Clone();
                    state.revivalNeedPhysical = response.revivalNeedPhysical;
                    // The reply's maxFloorNum becomes canEnterMaxFloor, and Complete sets it again
                    // from its own reply.
                    state.dungeonInfo.canEnterMaxFloor = response.maxFloorNum;
                    state.hasBossInMaxFloor = response.isBossFloor;
                    state.floorType = response.floorType;
                    state.dungeonInfo.userEventPoints = response.userEventPoints;
                    // PrepareStart sets these item and break ratios again from its own reply.
                    state.gameItemBpRatio = response.gameItemBpRatio;
                    state.bpUpGameItemId = response.bpRatioGameItemID;
                    state.gameItemComboRatio = response.gameItemComboRatio;
                    state.comboGameItemId = response.comboRatioGameItemID;
                    state.bpBreakRatio = response.breakGaugeBpRatio;
                    state.needPhysical = response.needPhysical;
                    // Each successful step stamps serviceState. A failed call leaves the earlier
                    // stage in place.
                    state.serviceState = DungeonSettings.ServiceState.Enter;
                    // a run entered again starts at the floor's first battle
                    state.battleIndex = 0;
                    // The command index is reset together with the battle index, so no command
                    // position carries over from an earlier run.
                    state.battleCommandIndex = 0;
                    // KeepUpdateInfo takes a DungeonUpdateInfoDataEntity, and the Enter,
                    // PrepareStart, Complete and UpdateInfo replies are all passed to it as one.
                    KeepUpdateInfo(state, response);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Keeps what every dungeon reply carries: the teammates in the dungeon, the cheering allies and the team's points, fever and cheers.
        /// </summary>
        void KeepUpdateInfo(DungeonState state, DungeonUpdateInfoDataEntity response)
        {
            // Each field is overwritten with the reply's value. The ally list is assigned as given
            // rather than merged.
            state.teammateCount = response.teammateCountInDungeon;
            state.cheerAllyList = response.currentCheeringAllies;
            state.dungeonInfo.teamEventPoints = response.teamEventPoints;
            state.teamEventFever = response.teamEventFeverPoint;
            // Nothing else in DungeonState changes here, which lets UpdateInfo call this on its
            // own.
            state.teamEventCheers = response.teamEventCheers;
        }

        public override void PrepareStart(int eventId, long playerId, Const.AbilityType abilityType, int selectedFloorNum, bool isBraveMode, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            DungeonPrepareStartRequest request = new DungeonPrepareStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("ability_type", (int)abilityType);
            request.parameters.Add("selected_floor_num", selectedFloorNum);
            // The floor number and the brave-mode flag, as 1 or 0, are sent along with the ability
            // type as its int value.
            request.parameters.Add("is_brave_mode", isBraveMode ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DungeonPrepareStartResponse response = metadata.backendResult.responseObject.GetContent<DungeonPrepareStartResponse>();
                    DungeonState state = GetState();
                    DungeonInfo dungeonInfo = state.dungeonInfo;
                    // Start, Complete and Revive take the token as an argument. PrepareRevive
                    // later replaces the one stored here.
                    dungeonInfo.dungeonToken = response.token;
                    dungeonInfo.floorBattleDatas = response.floorBattles;
                    dungeonInfo.totalBattleNumber = response.battleNumber;
                    dungeonInfo.bossBattleStory = response.bossBattleStory;
                    // The rankings before the run go here. Complete fills rankingAfter,
                    // teamRankingAfter and afterFloorRanking to set beside them.
                    dungeonInfo.rankingBefore = response.eventUserRanking;
                    dungeonInfo.teamRanking = response.eventTeamRanking;
                    dungeonInfo.beforeFloorRanking = response.dungeonFloorRanking;
                    state.gameItemBpRatio = response.gameItemBpRatio;
                    state.bpUpGameItemId = response.bpRatioGameItemID;
                    state.gameItemComboRatio = response.gameItemComboRatio;
                    state.comboGameItemId = response.comboRatioGameItemID;
                    // Only PrepareStart sets allyCheerRatio. The other ratios repeat the ones
                    // Enter stored.
                    state.allyCheerRatio = response.allyPlayerBpRatio;
                    state.bpBreakRatio = response.breakGaugeBpRatio;
                    // Unlike the duel, whose expiry comes from its event data, this expiry comes
                    // straight from the reply.
                    state.expiredAt = response.expiredAt;
                    state.serviceState = DungeonSettings.ServiceState.PrepareStart;
                    KeepUpdateInfo(state, response);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Start(int eventId, string token, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            DungeonStartRequest request = new DungeonStartRequest();
            request.parameters.Add("event_id", eventId);
            // The token sent is the caller's argument. Start does not read
            // dungeonInfo.dungeonToken itself.
            request.parameters.Add("token", token);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DungeonStartResponse response = metadata.backendResult.responseObject.GetContent<DungeonStartResponse>();
                    // Physical goes to MyUserData with its update time before the stage moves to
                    // Start.
                    MyUserData.Instance.UpdatePhysical(response.currentPhysical, response.physicalUpdatedAt);
                    GetState().serviceState = DungeonSettings.ServiceState.Start;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Complete(int eventId, string token, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            DungeonCompleteRequest request = new DungeonCompleteRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("token", token);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DungeonCompleteResponse response = metadata.backendResult.responseObject.GetContent<DungeonCompleteResponse>();
                    DungeonState state = GetState();
                    DungeonInfo dungeonInfo = state.dungeonInfo;
                    state.serviceState = DungeonSettings.ServiceState.Complete;
                    state.dungeonPlayer = response.dungeonPlayer;
                    // the battle works on a copy of it
                    state.tempDungeonPlayer = response.dungeonPlayer.Clone();
                    // The drops, game item experience and boss-floor flag from this run replace
                    // the earlier ones.
                    state.dropItemList = response.dungeonDropItems;
                    state.gameItemExperience = response.gameItemExperience;
                    state.hasBossInMaxFloor = response.isBossFloor;
                    dungeonInfo.canEnterMaxFloor = response.maxFloorNum;
                    dungeonInfo.rankingAfter = response.eventUserRanking;
                    dungeonInfo.teamRankingAfter = response.eventTeamRanking;
                    dungeonInfo.afterFloorRanking = response.dungeonFloorRanking;
                    // Event points go through UpdateUserEventPoints here, whereas Enter assigns
                    // userEventPoints directly.
                    dungeonInfo.UpdateUserEventPoints(response.userEventPoints);
                    // the team's fever before this run, where the result's break gauge starts
                    dungeonInfo.beforeTeamFever = state.teamEventFever;
                    // This must run after beforeTeamFever is copied, because it overwrites
                    // teamEventFever. For example, fever 40 before the run and 55 in the reply
                    // leave beforeTeamFever at 40 and teamEventFever at 55. In the other order
                    // both would be 55.
                    KeepUpdateInfo(state, response);
                    if (response.player != null)
                    {
                        // The player and the tutorial phase in MyUserData are replaced only when
                        // the reply carries them.
                        MyUserData.Instance.UpdatePlayer(response.player);
                    }
                    if (response.userTutorialPhase != null)
                    {
                        MyUserData.Instance.userTutorialPhase = response.userTutorialPhase;
                    }
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ConsumeItem(int eventId, int itemId, string teamEventCheerExpiredAt, OnSuccessConsumeItem onSuccess, OnFailure onFailure)
        {
            DungeonConsumeItemRequest request = new DungeonConsumeItemRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("item_id", itemId);
            if (teamEventCheerExpiredAt != null)
            {
                request.parameters.Add("team_event_cheer_expired_at", teamEventCheerExpiredAt);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DungeonConsumeItemResponse response = metadata.backendResult.responseObject.GetContent<DungeonConsumeItemResponse>();
                    // The cheer expiry is sent only when given. The card result goes to the
                    // caller, and nothing is stored.
                    onSuccess(response.cardResult);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            DungeonUpdateInfoRequest request = new DungeonUpdateInfoRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // Only the team-wide fields change. serviceState and the run itself are left
                    // as they are.
                    KeepUpdateInfo(GetState(), metadata.backendResult.responseObject.GetContent<DungeonUpdateInfoResponse>());
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void PrepareRevive(int eventId, OnSuccessPrepareRevive onSuccess, OnFailure onFailure)
        {
            DungeonPrepareReviveRequest request = new DungeonPrepareReviveRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DungeonPrepareReviveResponse response = metadata.backendResult.responseObject.GetContent<DungeonPrepareReviveResponse>();
                    DungeonInfo dungeonInfo = GetState().dungeonInfo;
                    // The revive gets its own token and battle list, which replace those from
                    // PrepareStart. The stage then reads PrepareRevive until Revive succeeds.
                    dungeonInfo.dungeonToken = response.token;
                    dungeonInfo.floorBattleDatas = response.floorBattles;
                    GetState().serviceState = DungeonSettings.ServiceState.PrepareRevive;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Revive(int eventId, string token, OnSuccessRevive onSuccess, OnFailure onFailure)
        {
            DungeonReviveRequest request = new DungeonReviveRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("token", token);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DungeonReviveResponse response = metadata.backendResult.responseObject.GetContent<DungeonReviveResponse>();
                    // As in Start, physical and its update time are stored from the reply.
                    MyUserData.Instance.UpdatePhysical(response.currentPhysical, response.physicalUpdatedAt);
                    // a revived run is under way again
                    GetState().serviceState = DungeonSettings.ServiceState.Start;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void GiveUp(int eventId, OnSuccessGiveUp onSuccess, OnFailure onFailure)
        {
            DungeonGiveUpRequest request = new DungeonGiveUpRequest();
            // GiveUp sends only the event id and changes no DungeonState field, serviceState
            // included.
            request.parameters.Add("event_id", eventId);
            // DungeonLogic.GiveUp passes no callbacks: the reply is not waited for
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    // The null-conditional calls let either callback be null. A call made without
                    // callbacks still sends the request and does not throw when the reply arrives.
                    onSuccess?.Invoke();
                }
                else
                {
                    onFailure?.Invoke(metadata);
                }
            });
        }
    }
}
