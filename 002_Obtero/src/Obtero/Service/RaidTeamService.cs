/*
 * Runs the team raid flow against the backend and keeps its results in one RaidTeamState
 * registered with StateManager. Detail and PrepareStart fill that state, Start sets up the
 * minigame fields and marks it started, and Complete records the results; each success handler
 * updates the state before the optional success callback runs. PrepareStart and Start save resume
 * data after updating, Complete deletes it, and RestoreStateFromResumeData rebuilds the
 * StateManager contents from that saved data. Clear and ClearForRetry wipe the StateManager, and
 * ClearForRetry carries the event id and the post-battle raid into a fresh state. The daily member
 * ranking call only returns data and leaves the state alone.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class RaidTeamService : RaidTeamServiceGenerated
    {
        /// <summary>
		///レイドチーム依存StateのStateを取得.
		/// </summary>
		public RaidTeamState GetState()
        {
            // Creates and registers the state whenever StateManager holds none; ClearForRetry
            // calls this again after Clear to get the state it fills.
            var state = StateManager.Instance.GetState<RaidTeamState>();
            if (state == null)
            {
                state = new RaidTeamState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }

        #region API系
        /// <summary>
        ///レイドチーム内日間貢献度ランキング.
        /// </summary>
        public override void RaidTeamDailyMemberRanking(int? teamId, int eventId, int? phase, OnSuccessRaidTeamDailyMemberRanking onSuccess, OnFailure onFailure)
        {
            var request = new RaidTeamDailyMemberRankingRequest();
            // Team and phase are optional and left out of the request when null.
            if (teamId != null) request.parameters.Add("team_id", teamId);
            request.parameters.Add("event_id", eventId);
            if (phase.HasValue) request.parameters.Add("phase", phase);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidTeamDailyMemberRankingResponse>();
                    // Only the per-member daily points go to the callback; nothing is stored in
                    // the state.
                    if (onSuccess != null) onSuccess(content.userEventDailyPoints);
                }
                else
                {
                    onFailure(metadata);
                }
            }, BackendOption.DontCallOnRequest);
        }

        /// <summary>
        ///レイドチーム詳細取得処理.
        /// </summary>
        public override void Detail(int eventId, OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            var request = new RaidTeamDetailRequest();
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidTeamDetailResponse>();
                    // The requested event id and the response are written to the state before the
                    // callback runs.
                    OnDetailSuccess(eventId, content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
        /// <summary>
        ///レイドチーム詳細取得処理の成功時処理.
        /// </summary>
        public void OnDetailSuccess(int eventId, RaidTeamDetailResponse content)
        {
            var state = GetState();
            state.eventId = eventId;
            state.comboRatio = content.comboRatio;
            state.teamMultiRaid = content.teamMultiRaid;
            state.raidTicketData = content.teamMultiRaidTicket;
            state.attackedPlayers = content.attackedPlayers;
            // Sets the pre-battle user ranking and the user's event points from the detail
            // response.
            state.teamMultiRaidInfo.rankingBefore = content.eventUserRanking;
            state.teamMultiRaidInfo.UpdateUserEventPoints(content.userEventPoints);
            state.teamEventCheers = content.teamEventCheers;
        }

        /// <summary>
        ///レイドチーム開始準備.
        /// </summary>
        public override void PrepareStart(int eventId, long teamMultiRaidId, List<int> consumeItemIds, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            var request = new RaidTeamPrepareStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("team_multi_raid_id", teamMultiRaidId);
            request.parameters.Add("consume_item_ids", consumeItemIds);
            request.parameters.Add("is_use_amulet", isUseAmulet);

            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidTeamPrepareStartResponse>();
                    OnPrepareStartSuccess(eventId, content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
        /// <summary>
        ///レイド開始準備の成功時処理.
        /// </summary>
        public void OnPrepareStartSuccess(int eventId, RaidTeamPrepareStartResponse content)
        {
            var state = GetState();
            state.eventId = eventId;
            // Stores the raid token issued by the prepare call.
            state.raidToken = content.raidToken;
            state.teamMultiRaid = content.teamMultiRaid;
            state.comboRatio = content.comboRatio;
            state.attackedPlayers = content.attackedPlayers;
            state.userRanking = content.eventUserRanking;
            state.miniGame.startStory = content.story;
            state.miniGame.eventId = eventId;
            state.miniGame.eventType = Const.EventType.Raid;
            state.teamMultiRaidInfo.teamRanking = content.eventTeamRanking;
            state.userTeamRankingBefore = content.userEventDailyPoint;
            // Must follow the teamMultiRaid assignment above, since the expiry is read from the
            // newly stored raid.
            state.expiredAt = state.teamMultiRaid.expiredAt;
            state.teamMultiRaidInfo.userEventPoints = content.userEventPoints;
            // Points are assigned first and the init values copied from the totals right after, so
            // this round's gains are measured from the points the server reported at prepare time.
            state.teamMultiRaidInfo.initUserPoint = state.teamMultiRaidInfo.totalUserPoint;
            state.teamMultiRaidInfo.teamEventPoints = content.teamEventPoints;
            state.teamMultiRaidInfo.initTeamPoint = state.teamMultiRaidInfo.totalTeamPoint;
            // The player for this raid comes from MyUserData's practice player, not from the
            // response.
            state.player = MyUserData.Instance.practicePlayer;
            MyUserData.Instance.UpdatePhysical(content.currentPhysical, content.physicalUpdatedAt);
            // Resets the success counter for the new round.
            state.successCount = 0;
            // The snowball fight's throws, which Start keeps: three, as the other throwing games get.
            state.miniGame.actionAmount = 3;
            // Both resume snapshots are saved only after every field above is set, so a restore
            // sees the fully prepared state.
            state.SaveResumeInitialData();
            state.SaveResumeData();
        }

        /// <summary>
        ///レイド開始処理.
        /// </summary>
        public override void Start(int eventId, string raidToken, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            var request = new RaidTeamStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("raid_token", raidToken);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidTeamStartResponse>();
                    OnStartSuccess(content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
        /// <summary>
        ///レイド開始の成功時処理.
        /// </summary>
        public void OnStartSuccess(RaidTeamStartResponse content)
        {
            // Item and stamina changes from starting are applied to the user data before the state
            // is touched.
            MyUserData.Instance.AddOrUpdateUserItem(content.userItems, false);
            MyUserData.Instance.UpdatePhysical(content.currentPhysical, content.physicalUpdatedAt);

            var state = GetState();
            state.teamEventCheers = content.teamEventCheers;
            state.miniGame.actionCount = 0;
            // A snowball fight keeps the actionAmount of 3 written during PrepareStart; every
            // other minigame type gets 5, and actionCount has just been reset to 0 in either case.
            switch (state.teamMultiRaid.multiRaid.minigameType)
            {
                case Const.MinigameType.SnowBallFight:
                    break;
                default:
                    state.miniGame.actionAmount = 5;
                    break;
            }
            // Damage values, background and difficulty are read from the raid stored earlier by
            // PrepareStart or Detail, so Start relies on teamMultiRaid already being set.
            state.miniGame.points = state.teamMultiRaid.multiRaid.damages;
            state.miniGame.backgroundId = state.teamMultiRaid.multiRaid.background;
            state.miniGame.eventRaidType = Const.EventRaidType.Player;
            state.miniGame.difficulty = state.teamMultiRaid.multiRaid.difficulty;
            // Takes the minigame's user point total at start as its baseline.
            state.miniGame.initUserPoint = state.miniGame.totalUserPoint;

            //チームポイント初期化
            state.teamMultiRaidInfo.initTeamPoint = state.teamMultiRaidInfo.totalTeamPoint;
            state.teamMultiRaidInfo.eventType = Const.EventType.Raid;
            // Falls back to SnowBallFight when the stored value is not a defined MinigameType, for
            // example a number the enum has no member for.
            state.teamMultiRaidInfo.miniGameType = System.Enum.IsDefined(typeof(Const.MinigameType), state.teamMultiRaid.multiRaid.minigameType) ? state.teamMultiRaid.multiRaid.minigameType : Const.MinigameType.SnowBallFight;
            state.teamMultiRaidInfo.eventMinigameType = Const.EventMinigameType.TeamMultiRaid;
            MiniGameHelper.SetMinigameStateType(typeof(RaidTeamState));
            // started is set and resume data saved last, so the snapshot includes all the minigame
            // setup above.
            state.started = true;
            state.SaveResumeData();
        }

        /// <summary>
        ///レイド終了処理.
        /// </summary>
        public override void Complete(int eventId, string raidToken, long damage, bool isUseAmulet, int? successCount, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            var request = new RaidTeamCompleteRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("raid_token", raidToken);
            request.parameters.Add("damage", damage);
            // success_count is sent only when the caller supplies one.
            if (successCount.HasValue) request.parameters.Add("success_count", successCount.Value);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidTeamCompleteResponse>();
                    OnCompleteSuccess(eventId, content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
        /// <summary>
        ///レイド終了の成功時処理.
        /// </summary>
        public void OnCompleteSuccess(int eventId, RaidTeamCompleteResponse content)
        {
            var state = GetState();
            state.teamMultiRaidAfter = content.teamMultiRaid;
            state.isDestroyUser = content.isDestroy;
            state.attackedPlayers = content.attackedPlayers;
            state.userRankingAfter = content.eventUserRanking;
            state.userGifts = content.userGifts;
            state.miniGame.completeStory = content.story;

            // Before the new points are applied, the term total for the special incentive's point
            // type is stored as incentivePointBefore; this happens only when the term, the event's
            // product and its condition for that term all exist, and otherwise the field keeps its
            // previous value.
            var termData = state.miniGame.GetTermData();
            var product = MasterDataManager.GetSpecicalIncentiveProduct(eventId);
            if (termData != null && product != null)
            {
                var incentiveCondition = product.GetIncentiveCondition(termData.termNumber);
                if (incentiveCondition != null)
                {
                    state.teamMultiRaidInfo.incentivePointBefore = state.teamMultiRaidInfo.GetTermTotalPoint(incentiveCondition.GetPointType(), termData.termNumber);
                }
            }

            // Point updates must come after the incentive snapshot above; moving them earlier
            // would make the before value include this round's points.
            state.teamMultiRaidInfo.UpdateUserEventPoints(content.userEventPoints);
            state.teamMultiRaidInfo.teamRankingAfter = content.eventTeamRanking;
            state.teamMultiRaidInfo.UpdateTeamEventPoints(content.teamEventPoints);
            state.userTeamRankingAfter = content.userEventDailyPoint;

            MyUserData.Instance.AddOrUpdateUserItem(content.userItems, false);

            // The raid is finished, so the saved resume data is removed.
            RaidTeamState.DeleteResumeData();
        }

        /// <summary>
        /// 再開用データを元に状態を復元します.
        /// </summary>
        public bool RestoreStateFromResumeData()
        {
            // Returns false and leaves StateManager untouched when no resume state can be rebuilt.
            var state = RaidTeamState.RestoreFromResumeData();

            if (state == null)
            {
                return false;
            }

            // StateManager is cleared first so the restored state replaces what was registered.
            StateManager.Instance.Clear();

            StateManager.Instance.SetState(state);

            // Also registers a MiniGameTypeState naming RaidTeamState, the same type that
            // OnStartSuccess passes to MiniGameHelper.SetMinigameStateType.
            var typeState = new MiniGameTypeState();
            typeState.minigameStateType = typeof(RaidTeamState);
            StateManager.Instance.SetState(typeState);
            return true;
        }

        /// <summary>
        /// Deletes the saved resume data, then clears StateManager.
        /// </summary>
        public void Clear()
        {
            RaidTeamState.DeleteResumeData();
            StateManager.Instance.Clear();
        }

        public void ClearForRetry()
        {
            // The old state is captured before Clear; the GetState call after it yields a new
            // instance.
            var state = GetState();

            Clear();

            var retryState = GetState();

            retryState.eventId = state.eventId;
            // The retry starts from the raid as it stood after the last battle, taken from
            // teamMultiRaidAfter, with the same event id; every other field keeps the value a new
            // RaidTeamState has.
            retryState.teamMultiRaid = state.teamMultiRaidAfter;
        }

        #endregion
    }
}
