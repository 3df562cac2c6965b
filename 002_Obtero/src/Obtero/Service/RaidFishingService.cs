/*
 * Runs the raid fishing round trip against the backend in the order PrepareStart, Start, Complete.
 * Each call sends a request through ApplicationLogic.Instance.Execute and, on success, copies the
 * response into a FishingState before the optional success callback runs. All three read and write
 * the FishingState obtained through FishingServiceGenerated: prepare clears isStarted, start sets
 * it, and complete moves the current raid into before and after fields. Only prepare retries, and
 * only when the amulet flag in the response disagrees with the state. Backend failures go to
 * onFailure unchanged.
 */
using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class RaidFishingService : RaidFishingServiceGenerated
    {
        /// <summary>
        /// Highest tryCount that still allows another attempt; since the first attempt runs at 1,
        /// up to four prepare requests are sent before giving up.
        /// </summary>
        private const int PrepareStartMaxTryCount = 3;

        /// <summary>
		///レイドフィッシングStateを取得.
		/// </summary>
		public virtual FishingState GetState()
        {
            // Creates a FishingServiceGenerated on each call and returns its state, so raid
            // fishing reads and writes whatever FishingState that service hands out.
            return FishingServiceGenerated.New().GetState();
        }
        #region API系
        /// <summary>
        ///レイドフィッシング開始準備.
        /// </summary>
        public override void PrepareStart(long userFishingRaidId, long? selectedUserGameItemId, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            // The attempt count starts at 1; PrepareStartInternal raises it on each retry.
            PrepareStartInternal(userFishingRaidId, selectedUserGameItemId, isUseAmulet, 1, onSuccess, onFailure);
        }
        /// <summary>
        ///レイドフィッシング開始準備.
        ///（練習が正しくできない場合にリトライを行います。）
        /// </summary>
        private void PrepareStartInternal(long userFishingRaidId, long? selectedUserGameItemId, bool isUseAmulet, int tryCount, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            var request = new RaidFishingPrepareStartRequest();
            request.parameters.Add("user_fishing_raid_id", userFishingRaidId);
            // The item id is sent only when one was chosen; otherwise the key is left out of the
            // request.
            if (selectedUserGameItemId.HasValue) request.parameters.Add("selected_user_game_item_id", selectedUserGameItemId);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            // Everything in this lambda runs when the backend answers, so the state update and any
            // retry happen after the response arrives, not before this method returns.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidFishingPrepareStartResponse>();
                    // OnPrepareStartSuccess returns false on an amulet flag mismatch, and in that
                    // case it has written nothing to the state.
                    if (OnPrepareStartSuccess(content))
                    {
                        if (onSuccess != null) onSuccess();
                    }
                    else
                    {
                        // Trace: attempts run with tryCount 1, 2, 3 and 4; after a fourth mismatch
                        // 4 <= 3 is false, so the error path is taken.
                        if (tryCount <= PrepareStartMaxTryCount)
                        {
                            // Retries with the same arguments and only the count raised, passing
                            // both callbacks along so the original caller still receives the final
                            // outcome.
                            PrepareStartInternal(userFishingRaidId, selectedUserGameItemId, isUseAmulet, ++tryCount, onSuccess, onFailure);
                        }
                        else
                        {
                            // The backend call itself succeeded here, so a local error for the
                            // mismatch is built instead of forwarding the response metadata.
                            onFailure(Metadata.CreateError(ErrorData.ErrorId.PracticeCantSyncAmulet));
                        }
                    }
                }
                else
                {
                    // Server or transport errors are not retried; only the amulet mismatch is.
                    onFailure(metadata);
                }
            });
        }
        /// <summary>
        ///レイドフィッシング開始準備の成功時処理.
        /// </summary>
        protected bool OnPrepareStartSuccess(RaidFishingPrepareStartResponse content)
        {
            var state = GetState();
            // Compares the state's IsAmuletEnabled with the isUseAmulet value returned by the
            // server; the state is only updated from a response whose flag agrees.
            if (state.IsAmuletEnabled != content.isUseAmulet)
			{
                return false;
            }

            // Stores the raid and the ranking 'before' values; OnCompleteSuccess later saves this
            // raid as beforeUserFishingRaid and writes the matching 'after' rankings.
            state.userFishingRaid = content.userFishingRaid;
            state.fishingInfo.UpdateUserEventPoints(content.userEventPoints);
            state.fishingInfo.teamEventPoints = content.teamEventPoints;
            state.fishingInfo.rankingBefore = content.eventUserRanking;
            state.fishingInfo.teamRanking = content.eventTeamRanking;
            state.userDailyRankingBefore = content.eventUserDailyRanking;
            state.teamDailyRankingBefore = content.eventTeamDailyRanking;
            state.expiredAt = content.userFishingRaid.expiredAt;
            // The number of actions for this round comes from the raid's attackCount.
            state.fishingInfo.actionAmount = content.userFishingRaid.fishingRaidData.attackCount;
            state.diceDots = content.dices;
            // Cleared here and set only by OnStartSuccess, so it shows whether Start has succeeded
            // since the last prepare.
            state.isStarted = false;

            return true;
        }

        /// <summary>
        ///レイドフィッシング開始処理.
        /// </summary>
        public override void Start(int eventId, string raidToken, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            var request = new RaidFishingStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("raid_token", raidToken);
            // On success the stamina update and the cheer cache are applied before onSuccess runs,
            // so the callback sees the started state.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidFishingStartResponse>();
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
        ///レイドフィッシング開始の成功時処理.
        /// </summary>
        protected void OnStartSuccess(RaidFishingStartResponse content)
        {
            MyUserData.Instance.UpdatePhysical(content.currentPhysical, content.physicalUpdatedAt);

            var state = GetState();
            state.cacheTeamEventCheer = content.teamEventCheer;
            // Marks the round as started; OnPrepareStartSuccess clears it again.
            state.isStarted = true;
        }

        /// <summary>
        ///レイドフィッシング終了処理.
        /// </summary>
        public override void Complete(int eventId, string raidToken, int damage, long playerId, Const.AbilityType abilityType, bool isUseAmulet, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            // The state is read before the request is built so the last fishing id known at call
            // time is what gets sent.
            var state = GetState();
            var request = new RaidFishingCompleteRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("raid_token", raidToken);
            request.parameters.Add("damage", damage);
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("ability_type", (int)abilityType);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            // The key is sent only when a previous fishing id exists; the nullable value is cast
            // to long for the parameter.
            if (state.lastUserFishingId != null) request.parameters.Add("last_user_fishing_id", (long)state.lastUserFishingId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    var content = metadata.backendResult.responseObject.GetContent<RaidFishingCompleteResponse>();
                    OnCompleteSuccess(content);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
        /// <summary>
        ///レイドフィッシング終了の成功時処理.
        /// </summary>
        protected void OnCompleteSuccess(RaidFishingCompleteResponse content)
        {
            var state = GetState();
            // Takes the point total before the new event points are applied, so initUserPoint and
            // the updated totalUserPoint together show what this round added.
            state.fishingInfo.initUserPoint = state.fishingInfo.totalUserPoint;
            state.fishingInfo.UpdateUserEventPoints(content.userEventPoints);
            // The previous player is kept before being replaced, and the raid below follows the
            // same order; swapping either pair of assignments would lose the 'before' value.
            state.beforePlayer = state.player;
            state.player = content.player;
            MyUserData.Instance.UpdatePlayer(content.player);
            state.updatedUserItems = content.userItems;
            MyUserData.Instance.AddOrUpdateUserItem(content.userItems, false);
            state.beforeUserFishingRaid = state.userFishingRaid;
            state.afterUserFishingRaid = content.userFishingRaid;
            // A raid whose status is Dead leaves no current raid in the state, and its bonus
            // points are recorded, defaulting to 0 when the server sent none.
            if (content.userFishingRaid.raidStatus == UserFishingRaidLargeData.RaidStatus.Dead)
            {
                state.userFishingRaid = null;
                state.destroyedBonusPoint = content.destroyedBonusPoint.HasValue ? content.destroyedBonusPoint.Value : 0;
            }
            else {
                state.userFishingRaid = content.userFishingRaid;
            }
            state.gameItemExperience = content.gameItemExperience;
            // Game item and tutorial phase are applied only when the response contains them.
            if (content.updatedUserGameItem != null)
            {
                MyUserData.Instance.AddOrUpdateUserGameItem(content.updatedUserGameItem);
            }
            if (content.userTutorialPhase != null)
            {
                MyUserData.Instance.userTutorialPhase = content.userTutorialPhase;
            }
            state.raidResultUserFishing = content.userFishing;
            state.additionalAbilityPoint = content.additionalAbilityPoint;
            state.fishingInfo.rankingAfter = content.eventUserRanking;
            state.fishingInfo.teamRankingAfter = content.eventTeamRanking;
            state.userDailyRankingAfter = content.eventUserDailyRanking;
            state.teamDailyRankingAfter = content.eventTeamDailyRanking;
            state.receivedFeverPoint = content.feverPoint;
            // Finishes by passing the whole response to the fishing service's own update routine.
            FishingServiceGenerated.New().UpdateFishingUpdateInfoData(content);
        }

        #endregion
    }
}
