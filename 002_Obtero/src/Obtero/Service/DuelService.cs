/*
 * Drives a duel event against the backend and keeps what the replies say in a DuelState held by
 * StateManager. Player and physical changes are also written to MyUserData. GetState supplies that
 * shared DuelState and creates it on first use, and KeepRivals sorts a reply's rivals into its
 * four rival slots. Enter fills the board and UpdateInfo refreshes part of it. PrepareStart stores
 * the duel token, the rival and the ranking as they stand. Start and Complete take a duel token as
 * an argument, and Complete stores the after-values next to those before-values. The two timeline
 * calls feed team timeline entries into the same state.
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
    public class DuelService : DuelServiceGenerated
    {
        /// <summary>
        /// Returns the DuelState registered with StateManager. When none is registered yet, a new
        /// one is made and passed to SetState first, so the result is never null.
        /// </summary>
        public DuelState GetState()
        {
            DuelState state = StateManager.Instance.GetState<DuelState>();
            if (state == null)
            {
                state = new DuelState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        /// <summary>
        /// The rivals a reply carries, by their place on the ground: the batter faces the pitching duel, the pitcher the batting.
        /// </summary>
        void KeepRivals(DuelState state, List<UserRivalData> userRivals)
        {
            // A reply without rivals leaves all four rival slots as they were.
            if (userRivals == null)
            {
                return;
            }
            // Each rival overwrites its slot. If two rivals of the same kind arrive, the later one
            // in the list wins.
            foreach (UserRivalData userRival in userRivals)
            {
                // The minigame type picks the side: a PitchingDuel rival goes to a batter slot,
                // and any other type goes to a pitcher slot. For example, a Bonus rival of
                // PitchingDuel lands in bonusBatterRival, and a non-Bonus rival of another type
                // lands in pitcherRival.
                bool batter = userRival.rivalData.minigameType == Const.MinigameType.PitchingDuel;
                if (userRival.rivalData.type == RivalData.Type.Bonus)
                {
                    if (batter) state.bonusBatterRival = userRival; else state.bonusPitcherRival = userRival;
                }
                else if (batter)
                {
                    state.batterRival = userRival;
                }
                else
                {
                    state.pitcherRival = userRival;
                }
            }
        }

        public override void Game(int eventId, int duelPhase, OnSuccessGame onSuccess, OnFailure onFailure)
        {
            DuelGameRequest request = new DuelGameRequest();
            // duel_phase is sent as given.
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("duel_phase", duelPhase);
            // Game, GameList, ConsumeItem and DuelLevel only read: their replies go to onSuccess
            // and DuelState stays as it was.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelGameResponse response = metadata.backendResult.responseObject.GetContent<DuelGameResponse>();
                    onSuccess(response.duelGame);
                }
                else
                {
                    // Every method here fails the same way: the metadata goes to onFailure as
                    // received, and no state is written.
                    onFailure(metadata);
                }
            });
        }

        public override void GameList(int eventId, string date, OnSuccessGameList onSuccess, OnFailure onFailure)
        {
            DuelGameListRequest request = new DuelGameListRequest();
            request.parameters.Add("event_id", eventId);
            // The date is added only when given. With null the request has no date key.
            if (date != null)
            {
                request.parameters.Add("date", date);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelGameListResponse response = metadata.backendResult.responseObject.GetContent<DuelGameListResponse>();
                    // All seven parts of the reply go to the caller unchanged, and none of them is
                    // stored.
                    onSuccess(response.npcTeam, response.win, response.loss, response.draw, response.previousDuelGame, response.duelGames, response.teamEventDuelPoints);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void DuelNpcTeamTimelineHistory(int eventId, long sinceSeqNumber, OnSuccessDuelNpcTeamTimelineHistory onSuccess, OnFailure onFailure)
        {
            DuelNpcTeamTimelineHistoryRequest request = new DuelNpcTeamTimelineHistoryRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("since_seq_number", sinceSeqNumber);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelNpcTeamTimelineHistoryResponse response = metadata.backendResult.responseObject.GetContent<DuelNpcTeamTimelineHistoryResponse>();
                    // timelineData is not reassigned. The entries are handed to its
                    // MergeTimelineData, which both timeline calls use.
                    GetState().timelineData.MergeTimelineData(response.npcTeamTimelines);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void DuelNpcTeamTimeline(int eventId, long seqNumber, bool? forRefresh, OnSuccessDuelNpcTeamTimeline onSuccess, OnFailure onFailure)
        {
            DuelNpcTeamTimelineRequest request = new DuelNpcTeamTimelineRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("seq_number", seqNumber);
            if (forRefresh != null)
            {
                // The flag is sent as 1 or 0, like every boolean in this class, and is left out
                // entirely when null.
                request.parameters.Add("for_refresh", forRefresh.Value ? 1 : 0);
            }
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelNpcTeamTimelineResponse response = metadata.backendResult.responseObject.GetContent<DuelNpcTeamTimelineResponse>();
                    DuelState state = GetState();
                    // Unlike the history call, this reply also replaces the NPC team and sets the
                    // unread-timeline flag.
                    state.npcTeamData = response.npcTeam;
                    state.timelineData.MergeTimelineData(response.npcTeamTimelines);
                    state.hasUnreadTimeline = response.isUnreadTeamTimeline;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            // The minigame state type is set to DuelState before the request goes out, so it stays
            // set even when entry fails.
            MiniGameHelper.SetMinigameStateType(typeof(DuelState));
            DuelEnterRequest request = new DuelEnterRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelEnterResponse response = metadata.backendResult.responseObject.GetContent<DuelEnterResponse>();
                    DuelState state = GetState();
                    state.canViewNpcTeamBoard = response.canViewNpcTeamBoard;
                    state.needPhysical = response.needPhysical;
                    state.npcTeamData = response.npcTeam;
                    // Missing lists are replaced with empty ones here and for duelPlayers and
                    // duelActions. Readers of these three fields can iterate them without a null
                    // check.
                    state.duelNpcs = response.npcIds ?? new List<int>();
                    state.cheerNpcId = response.cheerNpcId;
                    // Complete sets lastUserActionId again from its own reply.
                    state.lastUserActionId = response.lastUserDuelActionId;
                    state.duelInfo.userEventPoints = response.userEventPoints;
                    state.reentryRequired = response.reentryRequired;
                    state.hasUnreadTimeline = response.hasUnreadTimeline;
                    state.duelPlayers = response.duelPlayers ?? new List<DuelPlayerData>();
                    state.duelActions = response.userDuelActions ?? new List<UserDuelActionData>();
                    state.duelInfo.teamEventDuelPoint = response.teamEventDuelPoint;
                    // Rivals absent from the reply leave their slots untouched, so a missing or
                    // empty rival list does not clear them.
                    KeepRivals(state, response.userRivals);
                    state.previousGameData = response.previousDuelGame;
                    state.nextGameData = response.nextDuelGame;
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
            DuelUpdateInfoRequest request = new DuelUpdateInfoRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelUpdateInfoResponse response = metadata.backendResult.responseObject.GetContent<DuelUpdateInfoResponse>();
                    DuelState state = GetState();
                    // This writes the same fields Enter writes from reentryRequired onward, with
                    // the same empty-list fallbacks. The NPC team, NPC ids, cheer NPC, physical
                    // cost and event points set by Enter are left alone.
                    state.reentryRequired = response.reentryRequired;
                    state.hasUnreadTimeline = response.hasUnreadTimeline;
                    state.duelPlayers = response.duelPlayers ?? new List<DuelPlayerData>();
                    state.duelActions = response.userDuelActions ?? new List<UserDuelActionData>();
                    state.duelInfo.teamEventDuelPoint = response.teamEventDuelPoint;
                    KeepRivals(state, response.userRivals);
                    state.previousGameData = response.previousDuelGame;
                    state.nextGameData = response.nextDuelGame;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void PrepareStart(int eventId, long playerId, int rivalId, long? selectedUserGameItemId, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            DuelPrepareStartRequest request = new DuelPrepareStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("rival_id", rivalId);
            if (selectedUserGameItemId != null)
            {
                request.parameters.Add("selected_user_game_item_id", selectedUserGameItemId.Value);
            }
            // is_use_amulet is always sent, as 1 or 0. selected_user_game_item_id is sent only
            // when a value is given.
            request.parameters.Add("is_use_amulet", isUseAmulet ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelPrepareStartResponse response = metadata.backendResult.responseObject.GetContent<DuelPrepareStartResponse>();
                    DuelInfo duelInfo = GetState().duelInfo;
                    duelInfo.duelToken = response.duelToken;
                    duelInfo.userRival = response.userRival;
                    // userRival and beforeUserRival are both set from the one reply value. The
                    // result sets beforeUserRival against the afterUserRival that Complete stores.
                    duelInfo.beforeUserRival = response.userRival;
                    duelInfo.userEventPoints = response.userEventPoints;
                    duelInfo.rankingBefore = response.eventUserRanking;
                    duelInfo.startStory = response.story;
                    duelInfo.bonusDamage = response.bonusDamage;
                    // The expiry is not in this reply. It is taken as the end time of the event
                    // data held by DuelState.
                    GetState().expiredAt = GetState().GetEventData().endAt;
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Start(int eventId, string duelToken, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            DuelStartRequest request = new DuelStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("duel_token", duelToken);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelStartResponse response = metadata.backendResult.responseObject.GetContent<DuelStartResponse>();
                    // Physical is updated from the reply's current value and its update time, and
                    // DuelState is not touched.
                    MyUserData.Instance.UpdatePhysical(response.currentPhysical, response.physicalUpdatedAt);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Complete(int eventId, long playerId, Const.AbilityType abilityType, long damageDealt, long rawDamageDealt, bool isApplyBonusDamage, string duelToken, bool isUseAmulet, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            DuelCompleteRequest request = new DuelCompleteRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            // The ability type enum is sent as its int value. Damage goes both as dealt and as
            // raw, with the bonus flag as 1 or 0.
            request.parameters.Add("ability_type", (int)abilityType);
            request.parameters.Add("damage_dealt", damageDealt);
            request.parameters.Add("raw_damage_dealt", rawDamageDealt);
            request.parameters.Add("is_apply_bonus_damage", isApplyBonusDamage ? 1 : 0);
            request.parameters.Add("duel_token", duelToken);
            request.parameters.Add("is_use_amulet", isUseAmulet ? 1 : 0);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelCompleteResponse response = metadata.backendResult.responseObject.GetContent<DuelCompleteResponse>();
                    DuelState state = GetState();
                    DuelInfo duelInfo = state.duelInfo;
                    duelInfo.afterUserRival = response.userRival;
                    // The batting and pitching point gains, the team duel point and the ranking
                    // after the duel sit beside rankingBefore, which PrepareStart stored.
                    duelInfo.additionalBattingPoint = response.additionalBattingPoint;
                    duelInfo.additionalPitchingPoint = response.additionalPitchingPoint;
                    duelInfo.teamEventDuelPoint = response.teamEventDuelPoint;
                    duelInfo.rankingAfter = response.eventUserRanking;
                    // Event points go through UpdateUserEventPoints here, whereas Enter and
                    // PrepareStart assign userEventPoints directly.
                    duelInfo.UpdateUserEventPoints(response.userEventPoints);
                    duelInfo.completeStory = response.finishStory;
                    state.lastUserActionId = response.lastUserDuelActionId;
                    // The result compares the player before and after, and shows the ability and item growth.
                    state.beforePlayer = state.player;
                    state.additionalAbilityPoint = response.additionalAbilityPoint;
                    state.grewUpGameItemExperienceData = response.grewUpGameItemExperience;
                    if (response.player != null)
                    {
                        // This runs after beforePlayer took the old state.player; with the two
                        // steps swapped, both would hold the new player. When the reply has no
                        // player, state.player is kept and beforePlayer equals it.
                        state.player = response.player;
                        MyUserData.Instance.UpdatePlayer(response.player);
                    }
                    if (response.userTutorialPhase != null)
                    {
                        // The tutorial phase is replaced only when the reply carries one.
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
            DuelConsumeItemRequest request = new DuelConsumeItemRequest();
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
                    DuelConsumeItemResponse response = metadata.backendResult.responseObject.GetContent<DuelConsumeItemResponse>();
                    // The cheer expiry is sent only when given. The card result is passed to the
                    // caller, and nothing is stored.
                    onSuccess(response.cardResult);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void DuelLevel(int eventId, OnSuccessDuelLevel onSuccess, OnFailure onFailure)
        {
            DuelLevelRequest request = new DuelLevelRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DuelLevelResponse response = metadata.backendResult.responseObject.GetContent<DuelLevelResponse>();
                    // Only the NPC team level is passed on, and DuelState is not changed.
                    onSuccess(response.npcTeamLevel);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
