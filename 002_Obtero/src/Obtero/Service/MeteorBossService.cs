/*
 * Wraps the boss stage's backend calls: reporting progress, refilling balls, using items, listing
 * drops, drawing with Lot, starting, collecting and completing. Almost every call sends the
 * current MeteorResultData, meteor token, remaining life and event id. On success the reply goes
 * to MeteorService.SetCollectData, which updates the shared meteor state and MyUserData before the
 * caller's onSuccess runs. Lot also writes a new token and boss into that state, and Start changes
 * nothing. A failure never touches state; it only forwards the metadata to onFailure.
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
    public class MeteorBossService : MeteorBossServiceGenerated
    {
        /// <summary>
        /// The generated signature has no loading flag, so this form passes true and always shows
        /// the loading display.
        /// </summary>
        public override void UpdateInfo(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            UpdateInfo(meteorResult, meteorToken, remainLife, eventId, true, onSuccess, onFailure);
        }

        /// <summary>
        /// Without the loading display when showLoading is false.
        /// </summary>
        public void UpdateInfo(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, bool showLoading, OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            MeteorBossUpdateInfoRequest request = new MeteorBossUpdateInfoRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("meteor_token", meteorToken);
            request.parameters.Add("remain_life", remainLife);
            request.parameters.Add("event_id", eventId);
            // The trailing option array is empty when showLoading is true. Otherwise it holds
            // BackendOption.DontCallOnRequest, and that option is what skips the loading display.
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorBossUpdateInfoResponse response = metadata.backendResult.responseObject.GetContent<MeteorBossUpdateInfoResponse>();
                    // SetCollectData runs before onSuccess, so the callback already sees the
                    // updated balls, points, rankings and player.
                    MeteorService.SetCollectData(response);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            }, showLoading ? new BackendOption[0] : new BackendOption[] { BackendOption.DontCallOnRequest });
        }

        public override void RefillBall(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, int meteorRefillBallId, OnSuccessRefillBall onSuccess, OnFailure onFailure)
        {
            MeteorBossRefillBallRequest request = new MeteorBossRefillBallRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("meteor_token", meteorToken);
            request.parameters.Add("remain_life", remainLife);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("meteor_refill_ball_id", meteorRefillBallId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorBossRefillBallResponse response = metadata.backendResult.responseObject.GetContent<MeteorBossRefillBallResponse>();
                    // The ball count must be read before SetCollectData replaces userMeteorBall.
                    // Otherwise before and after would be the same value and the gain would always
                    // come out as zero.
                    MeteorInfo meteorInfo = StateManager.Instance.GetState<MeteorState>().meteorInfo;
                    int beforeCount = (meteorInfo.userMeteorBall != null) ? meteorInfo.userMeteorBall.totalCount : 0;
                    // A reply without userMeteorBall counts as no change. With 3 balls before and
                    // a reply total of 8, onSuccess gets 5. With no ball in the reply it gets 3 -
                    // 3 = 0. With no ball in state and a reply of 8 it gets 8.
                    int afterCount = (response.userMeteorBall != null) ? response.userMeteorBall.totalCount : beforeCount;
                    MeteorService.SetCollectData(response);
                    onSuccess(afterCount - beforeCount);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ConsumeItem(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, int itemId, OnSuccessConsumeItem onSuccess, OnFailure onFailure)
        {
            MeteorBossConsumeItemRequest request = new MeteorBossConsumeItemRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("meteor_token", meteorToken);
            request.parameters.Add("remain_life", remainLife);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("item_id", itemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorBossConsumeItemResponse response = metadata.backendResult.responseObject.GetContent<MeteorBossConsumeItemResponse>();
                    MeteorService.SetCollectData(response);
                    // The card result goes to the caller only after the state has taken in the
                    // reply.
                    onSuccess(response.cardResult);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void RefillChanceBall(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessRefillChanceBall onSuccess, OnFailure onFailure)
        {
            MeteorBossRefillChanceBallRequest request = new MeteorBossRefillChanceBallRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("meteor_token", meteorToken);
            request.parameters.Add("remain_life", remainLife);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorBossRefillChanceBallResponse response = metadata.backendResult.responseObject.GetContent<MeteorBossRefillChanceBallResponse>();
                    MeteorService.SetCollectData(response);
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void DropItemList(int? page, MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessDropItemList onSuccess, OnFailure onFailure)
        {
            UserMeteorBossDropItemListRequest request = new UserMeteorBossDropItemListRequest();
            // When page is null no "page" key is added at all, rather than a null value.
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("meteor_token", meteorToken);
            request.parameters.Add("remain_life", remainLife);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    UserMeteorBossDropItemListResponse response = metadata.backendResult.responseObject.GetContent<UserMeteorBossDropItemListResponse>();
                    // the list is a collect too: its reply carries what every meteor reply does
                    MeteorService.SetCollectData(response);
                    // The entries and pager come straight from the reply; nothing from the list is
                    // stored here.
                    onSuccess(response.userMeteorDropItems, response.pager);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Lot sends no token or remaining life, unlike the other calls. userFeverExpiredAt is sent
        /// only when non-null, while reservedDestroyedMeteorBricks is always added, even if null.
        /// </summary>
        public override void Lot(MeteorResultData meteorResult, int eventId, int lotCount, int currentUserEventFeverPoint, string userFeverExpiredAt, List<DestroyedMeteorBrickData> reservedDestroyedMeteorBricks, OnSuccessLot onSuccess, OnFailure onFailure)
        {
            MeteorBossLotRequest request = new MeteorBossLotRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("lot_count", lotCount);
            request.parameters.Add("current_user_event_fever_point", currentUserEventFeverPoint);
            if (userFeverExpiredAt != null)
            {
                request.parameters.Add("user_fever_expired_at", userFeverExpiredAt);
            }
            request.parameters.Add("reserved_destroyed_meteor_bricks", reservedDestroyedMeteorBricks);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorBossLotResponse response = metadata.backendResult.responseObject.GetContent<MeteorBossLotResponse>();
                    // SetCollectData goes first, and the two assignments after it then set the
                    // token and boss from this reply. That way they hold even if SetCollectData
                    // has already written a boss.
                    MeteorService.SetCollectData(response);
                    MeteorLogic.GetState().meteorInfo.boss.token = response.meteorToken;
                    MeteorLogic.GetState().meteorInfo.boss.userBoss = response.userMeteorBoss;
                    // The boss type is read through userMeteorBoss and its meteorBossData with no
                    // null check.
                    onSuccess(response.userMeteorBoss.meteorBossData.bossType);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Sends only the event id and token. The reply body is never read and no state changes, so
        /// onSuccess only signals that the call succeeded.
        /// </summary>
        public override void Start(int eventId, string meteorToken, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            MeteorBossStartRequest request = new MeteorBossStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("meteor_token", meteorToken);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Collect(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessCollect onSuccess, OnFailure onFailure)
        {
            // As with UpdateInfo, the generated form passes true and always shows the loading
            // display.
            Collect(meteorResult, meteorToken, remainLife, eventId, true, onSuccess, onFailure);
        }

        /// <summary>
        /// Without the loading display when showLoading is false.
        /// </summary>
        public override void Collect(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, bool showLoading, OnSuccessCollect onSuccess, OnFailure onFailure)
        {
            MeteorBossCollectRequest request = new MeteorBossCollectRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("meteor_token", meteorToken);
            request.parameters.Add("remain_life", remainLife);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorBossCollectResponse response = metadata.backendResult.responseObject.GetContent<MeteorBossCollectResponse>();
                    MeteorService.SetCollectData(response);
                    // The list handed back is built from the request's own
                    // meteorResult.destroyedMeteorBricks, taking each entry's mk. The reply is
                    // used only to feed SetCollectData.
                    onSuccess(meteorResult.destroyedMeteorBricks.ConvertAll(m => m.mk));
                }
                else
                {
                    onFailure(metadata);
                }
            }, showLoading ? new BackendOption[0] : new BackendOption[] { BackendOption.DontCallOnRequest });
        }

        /// <summary>
        /// Reports the final result the same way as the other calls. The caller learns nothing from
        /// the reply except through the state SetCollectData updated.
        /// </summary>
        public override void Complete(MeteorResultData meteorResult, string meteorToken, int remainLife, int eventId, OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            MeteorBossCompleteRequest request = new MeteorBossCompleteRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("meteor_token", meteorToken);
            request.parameters.Add("remain_life", remainLife);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorBossCompleteResponse response = metadata.backendResult.responseObject.GetContent<MeteorBossCompleteResponse>();
                    MeteorService.SetCollectData(response);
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
