/*
 * Runs the client side of a cycling event practice: it sends enter, prepare-start, start, complete
 * and consume-item requests through ApplicationLogic and merges each successful response into one
 * shared CyclingState. The expected order is Enter, then PrepareStart, then Start, then Complete,
 * and userCycling.gameStatus moves through PrepareStart, Start and Complete along the way.
 * PrepareStart checks the amulet flag returned by the server against the local state and retries
 * when they disagree. Start and Complete also send MISSION and GET_LEVEL analytics events. Every
 * failure is passed to the caller's onFailure with the request metadata.
 */
using Beltelio.Logic.Backend;
using System;
using System.Collections.Generic;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class CyclingService : CyclingServiceGenerated
    {
        /// <summary>
        /// Limit on PrepareStart attempts: the first request runs with tryCount 1 and retries run
        /// at 2 and 3, so at most three requests go out before the sync error is reported.
        /// </summary>
        private const int PREPARE_START_TRY_COUNT = 3;
        
        public CyclingService()
        {
            
        }

        /// <summary>
        /// Creates the state lazily and registers it with StateManager, so every later call and
        /// every success handler below reads and writes the same instance.
        /// </summary>
        public virtual CyclingState GetState()
        {
            var state = StateManager.Instance.GetState<CyclingState>();
            if (state == null)
            {
                state = new CyclingState();
                StateManager.Instance.SetState(state);
            }

            return state;
        }

        /// <summary>
        /// onSuccess may be null, but onFailure is called without a null check and must be
        /// supplied.
        /// </summary>
        public override void Enter(int eventId, int practiceId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            var request = new Obtero.Models.Data.Request.CyclingEnterRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("practice_id", practiceId);
            request.parameters.Add("player_id", playerId);

            ApplicationLogic.Instance.Execute(request, (Models.Data.Metadata metadata) => {
                if (metadata.isSuccess) {
                    var content = metadata.backendResult.responseObject.GetContent<CyclingEnterResponse>();
                    // The response is merged into state before onSuccess runs, so the callback
                    // already sees the new practice, ranking and cheer data.
                    OnEnterSuccess(content);
                    if (onSuccess != null)
                    {
                        onSuccess();
                    }
                } else {
                    onFailure(metadata);
                }   
            });
        }
        
        public override void PrepareStart(int eventId, int practiceId, Const.AbilityType abilityType, int cutieId, bool isUseAmulet, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            // Public entry point that always starts the attempt count at 1.
            PrepareStartImpl(eventId, practiceId, abilityType, cutieId, isUseAmulet, 1, onSuccess, onFailure);
        }
        
        /// <summary>
        /// Calls itself to retry; each retry builds a fresh request and passes tryCount + 1 with
        /// the same callbacks.
        /// </summary>
        private void PrepareStartImpl(int eventId, int practiceId, Const.AbilityType abilityType, int cutieId, bool isUseAmulet, int tryCount, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            var request = new Obtero.Models.Data.Request.CyclingPrepareStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("practice_id", practiceId);
            request.parameters.Add("ability_type", abilityType);
            request.parameters.Add("cutie_id", cutieId);
            request.parameters.Add("is_use_amulet", isUseAmulet);

            ApplicationLogic.Instance.Execute(request, (meta) => {
                    if (meta.isSuccess) {
                        var content = meta.backendResult.responseObject.GetContent<CyclingPrepareStartResponse>();
                        if (OnPrepareStartSuccess(content))
                        {
                            if (onSuccess != null)
                            {
                                // 準備完了！！
                                onSuccess();
                            }
                        }
                        else
                        {
                            // アミュレットがウェブ側とユニティ側で差異がある場合はユニティ側のアミュレットの状態でリトライする
                            if (tryCount < PREPARE_START_TRY_COUNT)
                            {
                                // Reads the flag that OnPrepareStartSuccess compared against, so
                                // the retry asks for what the local side expects; for example, if
                                // local state has the amulet enabled and the server answered
                                // false, the next request sends true instead of the caller's
                                // original value.
                                var newAmuletEnabledValue = GetState().IsAmuletEnabled;
                                PrepareStartImpl(eventId, practiceId, abilityType, cutieId, newAmuletEnabledValue, tryCount + 1, onSuccess, onFailure);
                            }
                            else
                            {
                                // Reached when the third response still disagrees with local
                                // state; state was left unchanged by every rejected response.
                                onFailure(Metadata.CreateError(Models.Data.ErrorData.ErrorId.PracticeCantSyncAmulet));
                            }
                        }    
                    } else {
                        onFailure(meta);
                    }
                }
            );
        }

        /// <summary>
        /// The analytics event is sent only when onSuccess is non-null, and the practice id comes
        /// from state rather than from the parameters.
        /// </summary>
        public override void Start(int eventId, string token, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            var request = new Obtero.Models.Data.Request.CyclingStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("token", token);

            ApplicationLogic.Instance.Execute(request, (meta) => {
                if (meta.isSuccess) {
                    var content = meta.backendResult.responseObject.GetContent<CyclingStartResponse>();
                    OnStartSuccess(content);
                    if (onSuccess != null)
                    {
                        // "0" marks the start of a practice in the MISSION log.
                        SendPracticeEvent("0", GetState().practiceId);
                        onSuccess();
                    }
                } else {
                    onFailure(meta);
                }
            });
        }

        /// <summary>
        /// The race results are taken from state.cyclingInfo.resultDatas rather than from the
        /// parameters, so they must already be filled before this is called.
        /// </summary>
        public override void Complete(int eventId, string token, long point, long rawPoint, List<int> acquiredItemIds, int isPerfectRun, bool isUseAmulet, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            var state = GetState();

            var request = new Obtero.Models.Data.Request.CyclingCompleteRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("token", token);
            request.parameters.Add("point", point);
            request.parameters.Add("raw_point", rawPoint);
            request.parameters.Add("acquired_item_ids", acquiredItemIds);
            request.parameters.Add("is_perfect_run", isPerfectRun);
            request.parameters.Add("result_datas", state.cyclingInfo.resultDatas);
            request.parameters.Add("is_use_amulet", isUseAmulet);

            ApplicationLogic.Instance.Execute(request, (Models.Data.Metadata metadata) => {
                if (metadata.isSuccess) {
                    var content = metadata.backendResult.responseObject.GetContent<CyclingCompleteResponse>();
                    OnCompleteSuccess(content);
                    if (onSuccess != null)
                    {
                        // Sent after OnCompleteSuccess, so state.beforePlayer already holds the
                        // player from before this run and the rank and ability comparison in
                        // SendPracticeEvent works against it.
                        SendPracticeEvent("1", GetState().practiceId, content);
                        onSuccess();
                    }
                } else {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Unlike the other requests, onSuccess is called here without a null check, so both
        /// callbacks must be supplied.
        /// </summary>
        public override void ConsumeItem(int eventId, int itemId, OnSuccessConsumeItem onSuccess, OnFailure onFailure)
        {
            var request = new Obtero.Models.Data.Request.CyclingConsumeItemRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("item_id", itemId);

            ApplicationLogic.Instance.Execute(request, (Models.Data.Metadata metadata) => {
                if (metadata.isSuccess) {
                    var content = metadata.backendResult.responseObject.GetContent<CyclingConsumeItemResponse>();
                    OnConsumeCardSuccess(content);
                    // The caller receives only the card result; the updated user item goes to
                    // MyUserData first.
                    onSuccess(content.cardResult);
                } else {
                    onFailure(metadata);
                }
            });
        }
        
        #region success -> mergeState
        /// <summary>
        /// Overwrites the state's practice, cutie, ranking and cheer fields with the server's
        /// values; content.practice must be non-null because necessaryPhysical is read from it.
        /// </summary>
        public void OnEnterSuccess(CyclingEnterResponse content)
        {
            var state = GetState();
            state.practiceData = content.practice;
            state.needPhysical = content.practice.necessaryPhysical;
            state.cutieId = content.cutieId;
            state.hasEventCutie = content.hasEventCutie;
            state.cyclingInfo.userRanking = content.eventUserRanking;
            state.cyclingInfo.cutieUserRanking = content.eventCutieUserRanking;
            state.cyclingInfo.userEventPointWithIncentiveLevel = content.userEventPointWithIncentiveLevel;
            state.cyclingInfo.userEventCutiePoint = content.userEventCutiePoint;
            state.userEventCheers = content.userEventCheers;
            SetTeamEventCheers(content.teamEventCheers);
        }

        /// <summary>
        /// Returns false and leaves state untouched when the server's amulet flag differs from the
        /// local one, which makes PrepareStartImpl retry; on true it resets the per-run values
        /// (perfect-run flag to 1, points to 0, acquired items cleared) for a new race.
        /// </summary>
        public bool OnPrepareStartSuccess(CyclingPrepareStartResponse content)
        {
            var state = GetState();
            if (state.IsAmuletEnabled != content.isUseAmulet)
            {
                return false;
            }

            state.userCycling = content.userCycling;
            state.practiceData = content.practice;
            state.cyclingInfo.collisionPenaltyRatios = content.collisionPenaltyRatios;
            state.userEventCheers = content.userEventCheers;
            SetTeamEventCheers(content.teamEventCheers);
            state.cyclingInfo.isPerfectRun = 1;
            state.matchPoint = 0;
            state.matchRawPoint = 0;
            state.cyclingInfo.acquireItems.Clear();
            
            /* レース中に変化しないようにあらかじめ計算しておく */
            state.loveCardRatioForGame = state.GetLoveCardRatio();
            state.isEnableGoldStageForGame = state.IsEnableTeamCheerBonus();
            // Stores the event's end time together with the other values computed once for the
            // race.
            state.expiredAt = state.GetEventData().endAt;
            
            // Set last, so the status only becomes PrepareStart once every field of the new run
            // has been filled.
            state.userCycling.gameStatus = UserCyclingData.GameStatus.PrepareStart;

            return true;
        }

        /// <summary>
        /// Marks the race as started and applies the physical value and update time returned by the
        /// server to the user data.
        /// </summary>
        public void OnStartSuccess(CyclingStartResponse content)
        {
            var state = GetState();
            state.userCycling.gameStatus = UserCyclingData.GameStatus.Start;
            MyUserData.Instance.UpdatePhysical(content.currentPhysical, content.physicalUpdatedAt);
        }
    
        public void OnCompleteSuccess(CyclingCompleteResponse content)
        {
            var state = GetState();
            // Called before any field is overwritten, so the saved copy holds the values from
            // before this completion.
            state.SavePreviousGameState();
            state.userCycling.gameStatus = UserCyclingData.GameStatus.Complete;
            state.cyclingInfo.additionalAbilityPoint = content.additionalAbilityPoint;
            // Keeps the previous player so the rank and ability changes can be compared after the
            // new player replaces it.
            state.beforePlayer = state.player;
            state.player = content.player;

            MyUserData.Instance.UpdatePlayer(content.player);

            state.cyclingInfo.completeStory = content.finishStory;
            state.cyclingInfo.userRanking = content.eventUserRanking;
            state.cyclingInfo.userEventPointWithIncentiveLevel = content.userEventPointWithIncentiveLevel;
            state.cyclingInfo.cutieUserRanking = content.eventCutieUserRanking;
            state.cyclingInfo.userEventCutiePoint = content.userEventCutiePoint;
            state.cyclingInfo.hasReceiveIncentive = content.hasReceivedEventPointIncentive;
            state.userEventCheers = content.userEventCheers;
            SetTeamEventCheers(content.teamEventCheers);
            state.cyclingInfo.unlockStory = content.eventPracticeUnlockStory;
            state.cyclingInfo.eventUnlockPractices = content.eventUnlockPractices;
            // Merges the user items returned with the completion into MyUserData.
            MyUserData.Instance.AddOrUpdateUserItem(content.userItems, false);
        }

        /// <summary>
        /// Only updates the single returned user item; CyclingState is not touched.
        /// </summary>
        void OnConsumeCardSuccess(CyclingConsumeItemResponse content)
        {
            MyUserData.Instance.AddOrUpdateUserItem(content.userItem);
        }

        /// <summary>
        /// Replaces the whole list on every call instead of appending, so each response's cheers
        /// fully reset the previous ones; a null list would throw in the foreach.
        /// </summary>
        private void SetTeamEventCheers(List<TeamEventCheerLargeData> cheers)
        {
            var state = GetState();
            state.teamEventCheers = new List<TeamEventCheerDetailData>();
            foreach (var data in cheers)
            {
                var detail = new TeamEventCheerDetailData();
                detail.Merge(data);
                state.teamEventCheers.Add(detail);
            }
        }
        #endregion

        #region Logアプリログ
        /// <summary>
        /// isEnd is "0" for a start and "1" for a completion; any other value writes only the debug
        /// line, and content is read only in the "1" branch.
        /// </summary>
        private void SendPracticeEvent(String isEnd, int practiceId, CyclingCompleteResponse content = null)
        {
            var state = GetState();
            /* practiceIdログ */
            GalleTec.Utilities.DebugLog("practiceId = " + practiceId);
            /* "MISSION", "1", isEnd が0で開始, 1で終了, practiceId */
            if (isEnd == "0")
            {
                String[] param = { "1", isEnd, practiceId.ToString() };
                GalleTec.API.EventLog("MISSION", param);
            }
            else if (isEnd == "1")
            {
                String[] param = { "1", isEnd, practiceId.ToString() };
                GalleTec.API.EventLog("MISSION", param);
                // content is dereferenced here, so the "1" path needs a non-null response;
                // Complete always passes one.
                if (state.beforePlayer != null && content.player != null)
                {
                    GalleTec.Utilities.DebugLog("Send EventLog 1");
                    int newRank = content.player.rank;
                    int oldRank = state.beforePlayer.rank;
                    GalleTec.Utilities.DebugLog("newRank = " + newRank + ", oldRank = " + oldRank);
                    /* ランクが変わっていた場合 */
                    if (newRank != oldRank)
                    {
                        GalleTec.Utilities.DebugLog("Send EventLog 2");
                        // GET_LEVEL with "0" reports the new rank itself, not the difference.
                        String[] param2 = { "0", newRank.ToString() };
                        GalleTec.API.EventLog("GET_LEVEL", param2);
                    }
                    int oldTotalAbility = state.beforePlayer.GetTotalAbility();
                    int newTotalAbility = content.player.GetTotalAbility();
                    GalleTec.Utilities.DebugLog("newTotalAbility = " + newTotalAbility + ", oldTotalAbility = " + oldTotalAbility);
                    /* アビリティが変わっていた場合 */
                    if (oldTotalAbility != newTotalAbility)
                    {
                        // Reports the gain, not the total: for example, an old total of 120 and a
                        // new total of 135 send "15"; a drop gives a negative number.
                        int upTotalAbility = newTotalAbility - oldTotalAbility;
                        String[] param2 = { "1", upTotalAbility.ToString() };
                        GalleTec.API.EventLog("GET_LEVEL", param2);
                        GalleTec.Utilities.DebugLog("Send EventLog 4");
                    }
                }
                
            }
        }
        #endregion
    }
}
