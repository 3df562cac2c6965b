/*
 * Runs the derby event's detail and result calls and keeps their outcome in the PracticeState
 * obtained from PracticeService. Detail retries until the server's amulet flag matches the one in
 * the state, then builds a fresh derbyInfo with starting points, homerun totals and ranking.
 * Complete writes into derbyInfo, so it must follow a successful Detail. It saves the request as
 * resume data before sending. Its request-based overload can be called again on resume, and then
 * applies a cached response with the same connection id instead of making a new call.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Service;

namespace Obtero.Service
{
    // (Please edit directly.)
    // Title : ダービー API
    public class PracticeDerbyService : PracticeDerbyServiceGenerated
    {
        /// <summary>
        /// Upper bound on detail requests in one Detail call, counting the first one.
        /// </summary>
        private const int DETAIL_TRY_COUNT = 3;

        // stateの取得
        public virtual PracticeState GetState()
        {
            // Uses the state owned by PracticeService instead of registering its own.
            return PracticeService.New().GetState();
        }

        // Detail
        // ダービー詳細ゲットだぜ
        public override void Detail(
            int eventId,
            string practiceToken,
            bool isUseAmulet,
            OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            // The first attempt counts as try 1.
            DetailInternal(eventId, practiceToken, isUseAmulet, 1, onSuccess, onFailure);
        }

        // 通信を抽象化したメソッド
        private void DetailInternal(
            int eventId,
            string practiceToken,
            bool isUseAmulet,
            int tryCount,
            OnSuccessDetail onSuccess, OnFailure onFailure)
        {
            var request = new PracticeDerbyDetailRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("practice_token", practiceToken);
            request.parameters.Add("is_use_amulet", isUseAmulet);

            ApplicationLogic.Instance.Execute(request,
                (metadata) =>
                {
                    if (metadata.isSuccess)
                    {
                        var content = metadata.backendResult.responseObject.GetContent<PracticeDerbyDetailResponse>();
                        var state = GetState();
                        // PracticeState <--> サーバのIsAmuletEnabledの不一致チェック(PROT-2151)
                        if(state.IsAmuletEnabled != content.isUseAmulet)
                        {
                            // On a mismatch the request is sent again with the state's amulet
                            // flag. With a limit of 3, attempts 1 and 2 can retry, and a mismatch
                            // on attempt 3 ends in PracticeCantSyncAmulet without calling
                            // onSuccess.
                            if(tryCount < DETAIL_TRY_COUNT)
                            {
                                DetailInternal(eventId, practiceToken, state.IsAmuletEnabled, tryCount + 1, onSuccess, onFailure);
                            }
                            else
                            {
                                onFailure(Metadata.CreateError(ErrorData.ErrorId.PracticeCantSyncAmulet));
                            }
                        }
                        else
                        {
                            OnDetailSuccess(content);
                            // onSuccess may be null for Detail; the state is written before it is
                            // called.
                            if(onSuccess != null)
                            {
                                onSuccess();
                            }
                        }
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                }
            );
        }

        // 成功時の処理
        private void OnDetailSuccess(PracticeDerbyDetailResponse content)
        {
            PracticeState state = GetState();
            // A new derbyInfo replaces any earlier one, dropping values such as a stored complete
            // request or complete story.
            state.derbyInfo = new PracticeDerbyInfo();
            state.derbyInfo.userDerby = content.userDerby;
            state.derbyInfo.startStory = content.story;
            // Read before UpdateUserEventPoints, so initUserPoint keeps the total from before this
            // response's points are applied.
            state.derbyInfo.initUserPoint = state.derbyInfo.totalUserPoint;
            state.derbyInfo.UpdateUserEventPoints(content.userEventPoints);
            // The sum is narrowed to int. Complete updates the current count and leaves the Before
            // copy at this value, so the two can be compared afterwards.
            state.derbyInfo.homerunSumCount = (int)state.derbyInfo.userDerby.derbySumPoint;
            state.derbyInfo.homerunSumCountBefore = state.derbyInfo.homerunSumCount;
            state.derbyInfo.homerunMaxDistance = state.derbyInfo.userDerby.derbyMaxDistance;

            // Only the BP ranking is kept; the after value equals the before value until Complete
            // replaces it.
            state.derbyInfo.rankingBefore = GetRankingFromList(content.eventUserRankings, Const.EventPointType.BP);
            state.derbyInfo.rankingAfter = state.derbyInfo.rankingBefore;
            // Cheers are copied to both the state and MyUserData only when present; otherwise the
            // earlier values stay.
            if(content.teamEventCheers != null)
            {
                state.teamEventCheers = content.teamEventCheers;
                MyUserData.Instance.teamEventCheers = content.teamEventCheers;
            }

            MiniGameHelper.SetMinigameStateType(typeof(PracticeState));
        }

        // Complete
        // ダービー結果報告
        public override void Complete(
            int eventId,
            long point,
            long derbySumPoint,
            float currentDerbyMaxDistance,
            string practiceToken,
            bool isUseAmulet,
            OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            PracticeDerbyCompleteRequest request = new PracticeDerbyCompleteRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("point", point);
            request.parameters.Add("derby_sum_point", derbySumPoint);
            request.parameters.Add("current_derby_max_distance", currentDerbyMaxDistance);
            request.parameters.Add("practice_token", practiceToken);
            request.parameters.Add("is_use_amulet", isUseAmulet);
            // The connection id is created once and stored in the request, so a resumed send
            // carries the same id.
            request.parameters.Add("connection_id", ApplicationLogic.GenerateConnectionId());

            var state = GetState();
            // Resume data is saved before the call, so an interrupted completion can be replayed
            // later with the stored request through the other overload.
            state.resumePhase = PracticeState.ResumePhase.DerbyComplete;
            state.derbyInfo.derbyCompleteRequest = request;
            state.SaveResumeData();

            Complete(request, onSuccess, onFailure);
        }

        // 通信処理部分を切り出したメソッド(中断復帰用にスプリットした)
        public void Complete(PracticeDerbyCompleteRequest request, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            var state = GetState();

            // The cached response is used only when its connection id equals the request's; a null
            // cache or a different id always goes to the server.
            var connectionId = state.derbyInfoResponse != null ? state.derbyInfoResponse.connectionId : null;

            if(connectionId != null && connectionId == request.parameters["connection_id"].ToString())
            {
                //中断復帰のための通信
                var cache = state.derbyInfoResponse;
                // The cache is applied like a server response and then cleared, so a second call
                // with the same request goes to the server.
                OnCompleteSuccess(cache);
                //中断復帰用データをリセットする
                state.derbyInfoResponse = null;

                onSuccess();
            }
            else
            {
                //通常の通信
                ApplicationLogic.Instance.Execute(request,
                    (metadata) =>
                    {
                        if (metadata.isSuccess)
                        {
                            var content = metadata.backendResult.responseObject.GetContent<PracticeDerbyCompleteResponse>();
                            OnCompleteSuccess(content);

                            onSuccess();
                        }
                        else
                        {
                            onFailure(metadata);
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Updates points, story, derby record and the after ranking; homerunSumCountBefore and
        /// rankingBefore from Detail are left unchanged.
        /// </summary>
        protected void OnCompleteSuccess(PracticeDerbyCompleteResponse content)
        {
            PracticeState state = GetState();
            state.derbyInfo.UpdateUserEventPoints(content.userEventPoints);
            state.derbyInfo.completeStory = content.story;
            state.derbyInfo.userDerby = content.userDerby;
            state.derbyInfo.homerunSumCount = (int)state.derbyInfo.userDerby.derbySumPoint;
            state.derbyInfo.homerunMaxDistance = state.derbyInfo.userDerby.derbyMaxDistance;

            state.derbyInfo.rankingAfter = GetRankingFromList(content.eventUserRankings, Const.EventPointType.BP);

            MyUserData.Instance.AddOrUpdateUserItem(content.userItems, true);
        }

        // 汎用：アイテムのリストからタイプで指定したポイントタイプのものを取り出す
        private EventUserRankingLargeData GetRankingFromList(List<EventUserRankingLargeData> rankings, Const.EventPointType type)
        {
            // Returns the first entry of the given point type, or null when the list is null or
            // holds none.
            if(rankings != null)
            {
                foreach(var r in rankings)
                {
                    if(r.pointType == type)
                    {
                        return r;
                    }
                }
            }
            return null;
        }
    }
}
