/*
 * Talks to the backend for the corps event and keeps the results in one CorpsState registered with
 * StateManager. Each call builds a request and runs it through ApplicationLogic. On success, the
 * reply is written into that state before onSuccess is called; on failure, only onFailure receives
 * the metadata. A run goes Enter, PrepareStart, Start, Complete. PrepareStart stores the corps
 * token that Start and Complete take as a parameter, and Complete keeps the enemy and rankings
 * from preparation beside those in its reply. UpdateInfo refreshes the same scene data Enter
 * keeps, while ConsumeItem and DropItemList pass reply parts on without touching state.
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
    public class CorpsService : CorpsServiceGenerated
    {
        public CorpsState GetState()
        {
            // The state is created and registered on first use, so every method and callback here
            // works on the same instance. Callbacks call GetState again rather than capturing the
            // state.
            CorpsState state = StateManager.Instance.GetState<CorpsState>();
            if (state == null)
            {
                state = new CorpsState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        public override void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            // Set before the request is sent, so it stays set even when entering fails.
            MiniGameHelper.SetMinigameStateType(typeof(CorpsState));
            CorpsEnterRequest request = new CorpsEnterRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            // The callback runs once the backend answers. State is touched only inside it, and
            // only on success.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CorpsEnterResponse response = metadata.backendResult.responseObject.GetContent<CorpsEnterResponse>();
                    // Background, physical and user event points are set directly here.
                    // KeepUpdateInfo then fills the scene lists and team points that Enter shares
                    // with UpdateInfo.
                    CorpsState state = GetState();
                    state.stageBackgroundId = response.stageBackgroundId;
                    state.needPhysical = response.necessaryPhysical;
                    state.corpsInfo.userEventPoints = response.userEventPoints;
                    KeepUpdateInfo(state, response);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void PrepareStart(int eventId, Const.AbilityType abilityType, long teamCorpsRaidEnemyId, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            CorpsPrepareStartRequest request = new CorpsPrepareStartRequest();
            request.parameters.Add("event_id", eventId);
            // The ability type is sent as its integer value.
            request.parameters.Add("ability_type", (int)abilityType);
            request.parameters.Add("team_corps_raid_enemy_id", teamCorpsRaidEnemyId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CorpsPrepareStartResponse response = metadata.backendResult.responseObject.GetContent<CorpsPrepareStartResponse>();
                    CorpsInfo corpsInfo = GetState().corpsInfo;
                    corpsInfo.teamCorpsRaidEnemy = response.teamCorpsRaidEnemy;
                    corpsInfo.corpsToken = response.corpsToken;
                    corpsInfo.startStory = response.startStory;
                    corpsInfo.remainInvokeKillingBlowCount = response.remainInvokeKillingBlowCount;
                    // Killing-blow and action counters restart at 0 for each prepared run, so
                    // counts from an earlier run do not carry over.
                    corpsInfo.invokeKillingBlowCount = 0;
                    // Saved before the run so that Complete can store the reply's rankings beside
                    // them.
                    corpsInfo.rankingBefore = response.eventUserRanking;
                    corpsInfo.teamRanking = response.eventTeamRanking;
                    corpsInfo.userEventPoints = response.userEventPoints;
                    corpsInfo.teamEventPoints = response.teamEventPoints;
                    // The stage hands over to the batting mini-game: five swings at the enemy level's difficulty and damages.
                    corpsInfo.eventType = Const.EventType.Corps;
                    corpsInfo.eventMinigameType = Const.EventMinigameType.Corps;
                    // Difficulty and damages come from the enemy's level data, so the reply must
                    // include it.
                    corpsInfo.difficulty = response.teamCorpsRaidEnemy.levelData.difficultyType;
                    corpsInfo.points = response.teamCorpsRaidEnemy.levelData.damages;
                    corpsInfo.actionCount = 0;
                    corpsInfo.actionAmount = 5;
                    corpsInfo.miniGameType = Const.MinigameType.Batting;
                    // The state's expiry follows the enemy prepared for this run.
                    GetState().expiredAt = response.teamCorpsRaidEnemy.expiredAt;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Start(int eventId, string corpsToken, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            CorpsStartRequest request = new CorpsStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("corps_token", corpsToken);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CorpsStartResponse response = metadata.backendResult.responseObject.GetContent<CorpsStartResponse>();
                    // Only after the server accepts the start is the run marked as started and the
                    // physical value and its update time from the reply applied.
                    GetState().isStarted = true;
                    MyUserData.Instance.UpdatePhysical(response.currentPhysical, response.physicalUpdatedAt);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Complete(int eventId, long playerId, string corpsToken, long damageDealt, long rawDamageDealt, int invokedKillingBlowCount, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            CorpsCompleteRequest request = new CorpsCompleteRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("corps_token", corpsToken);
            // damage_dealt and raw_damage_dealt are sent as two separate values; nothing here
            // derives one from the other.
            request.parameters.Add("damage_dealt", damageDealt);
            request.parameters.Add("raw_damage_dealt", rawDamageDealt);
            request.parameters.Add("invoked_killing_blow_count", invokedKillingBlowCount);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CorpsCompleteResponse response = metadata.backendResult.responseObject.GetContent<CorpsCompleteResponse>();
                    CorpsState state = GetState();
                    CorpsInfo corpsInfo = state.corpsInfo;
                    // The previous player is always kept. When the reply has no player,
                    // beforePlayer and player end up as the same record.
                    state.beforePlayer = state.player;
                    if (response.player != null)
                    {
                        state.player = response.player;
                        // The shared user data receives the new player only when the reply
                        // includes one.
                        MyUserData.Instance.UpdatePlayer(response.player);
                    }
                    // The enemy as the run began, from the saved state, so a resumed run has it too.
                    corpsInfo.beforeTeamCorpsRaidEnemy = corpsInfo.teamCorpsRaidEnemy;
                    // Holds the enemy exactly as the completion reply gives it.
                    corpsInfo.afterTeamCorpsRaidEnemy = response.teamCorpsRaidEnemy;
                    corpsInfo.isDestroyUser = response.isDestroy;
                    corpsInfo.userGifts = response.userGifts;
                    corpsInfo.rankingAfter = response.eventUserRanking;
                    corpsInfo.teamRankingAfter = response.eventTeamRanking;
                    // Event points go through corpsInfo's update methods here, whereas
                    // PrepareStart assigns the lists outright.
                    corpsInfo.UpdateUserEventPoints(response.userEventPoints);
                    corpsInfo.UpdateTeamEventPoints(response.teamEventPoints);
                    corpsInfo.completeStory = response.finishStory;
                    // The user's items are updated only when the reply carries them.
                    if (response.userItems != null)
                    {
                        MyUserData.Instance.UpdateUserItemData(response.userItems);
                    }
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void UpdateInfo(int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            // This interface overload always shows the loading display.
            UpdateInfo(eventId, true, onSuccess, onFailure);
        }

        /// <summary>
        /// Without the loading display when showLoading is false.
        /// </summary>
        public void UpdateInfo(int eventId, bool showLoading, OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            CorpsUpdateInfoRequest request = new CorpsUpdateInfoRequest();
            request.parameters.Add("event_id", eventId);
            // With showLoading false, DontCallOnRequest is passed as an option; with true, an
            // empty option array is passed.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    KeepUpdateInfo(GetState(), metadata.backendResult.responseObject.GetContent<CorpsUpdateInfoResponse>());
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }, showLoading ? new BackendOption[0] : new BackendOption[] { BackendOption.DontCallOnRequest });
        }

        /// <summary>
        /// Keeps what an enter or update-info reply carries: the raids, enemies, allies, actions and drops.
        /// </summary>
        void KeepUpdateInfo(CorpsState state, CorpsUpdateInfoDataEntity response)
        {
            // Raids, team points, cheers, the fever point and updated items are stored as sent and
            // may be null. The list fields are replaced with empty lists when missing, so readers
            // can loop over them without checks.
            state.pastTeamCorpsRaid = response.pastTeamCorpsRaid;
            state.currentTeamCorpsRaid = response.currentTeamCorpsRaid;
            state.corpsEnemies = response.teamCorpsRaidEnemies ?? new List<TeamCorpsRaidEnemyData>();
            state.corpsAllies = response.corpsAllies ?? new List<CorpsAllyData>();
            state.corpsActions = response.userCorpsActions ?? new List<UserCorpsActionData>();
            state.lastUserCorpsActionSeqNumber = response.lastUserCorpsActionSeqNumber;
            state.corpsInfo.teamEventPoints = response.teamEventPoints;
            state.teamEventCheers = response.teamEventCheers;
            state.bossFeverPoint = response.teamEventFeverPoint;
            state.corpsDropItems = response.userCorpsDropItems ?? new List<UserCorpsDropItemData>();
            // Stored beside the drop list. DropItemList accepts a value of the same name to send
            // back.
            state.lastUserCorpsDropItemSeqNumber = response.lastUserCorpsDropItemSeqNumber;
            state.reentryRequired = response.reentryRequired;
            state.updatedUserItems = response.userItems;
        }

        public override void ConsumeItem(int eventId, int itemId, OnSuccessConsumeItem onSuccess, OnFailure onFailure)
        {
            CorpsConsumeItemRequest request = new CorpsConsumeItemRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("item_id", itemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    CorpsConsumeItemResponse response = metadata.backendResult.responseObject.GetContent<CorpsConsumeItemResponse>();
                    // Nothing is written to state; only the card result goes to the caller.
                    onSuccess(response.cardResult);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void DropItemList(int? page, int eventId, int? lastUserCorpsDropItemSeqNumber, OnSuccessDropItemList onSuccess, OnFailure onFailure)
        {
            UserCorpsDropItemListRequest request = new UserCorpsDropItemListRequest();
            // Page and sequence number are sent only when given. When absent, the key is left out
            // of the request rather than sent with no value.
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("event_id", eventId);
            if (lastUserCorpsDropItemSeqNumber != null)
            {
                request.parameters.Add("last_user_corps_drop_item_seq_number", lastUserCorpsDropItemSeqNumber.Value);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    UserCorpsDropItemListResponse response = metadata.backendResult.responseObject.GetContent<UserCorpsDropItemListResponse>();
                    // The items and pager go straight to the caller, and the drop list in state is
                    // left as it was.
                    onSuccess(response.userCorpsDropItems, response.pager);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
