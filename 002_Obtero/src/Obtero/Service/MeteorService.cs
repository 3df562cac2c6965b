using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class MeteorService : MeteorServiceGenerated
    {
        public override void Enter(int eventId, long playerId, bool formatFlag, MeteorServiceGenerated.OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            MeteorEnterRequest request = new MeteorEnterRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("format_flag", formatFlag ? 1 : 0);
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

        public override void UpdateInfo(MeteorResultData meteorResult, int eventId, MeteorServiceGenerated.OnSuccessUpdateInfo onSuccess, OnFailure onFailure)
        {
            MeteorUpdateInfoRequest request = new MeteorUpdateInfoRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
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

        public override void Collect(MeteorResultData meteorResult, int eventId, MeteorServiceGenerated.OnSuccessCollect onSuccess, OnFailure onFailure)
        {
            MeteorCollectRequest request = new MeteorCollectRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorCollectResponse response = metadata.backendResult.responseObject.GetContent<MeteorCollectResponse>();
                    onSuccess(response.destroyedMks, response.reinitRequired);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void RefillBall(MeteorResultData meteorResult, int eventId, int meteorRefillBallId, MeteorServiceGenerated.OnSuccessRefillBall onSuccess, OnFailure onFailure)
        {
            MeteorRefillBallRequest request = new MeteorRefillBallRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("meteor_refill_ball_id", meteorRefillBallId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorRefillBallResponse response = metadata.backendResult.responseObject.GetContent<MeteorRefillBallResponse>();
                    onSuccess(/*TODO ballDiff*/default(int));
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void ConsumeItem(MeteorResultData meteorResult, int eventId, int itemId, MeteorServiceGenerated.OnSuccessConsumeItem onSuccess, OnFailure onFailure)
        {
            MeteorConsumeItemRequest request = new MeteorConsumeItemRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("item_id", itemId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MeteorConsumeItemResponse response = metadata.backendResult.responseObject.GetContent<MeteorConsumeItemResponse>();
                    onSuccess(response.cardResult);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void RefillChanceBall(MeteorResultData meteorResult, int eventId, MeteorServiceGenerated.OnSuccessRefillChanceBall onSuccess, OnFailure onFailure)
        {
            MeteorRefillChanceBallRequest request = new MeteorRefillChanceBallRequest();
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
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

        public override void DropItemList(int? page, MeteorResultData meteorResult, int eventId, MeteorServiceGenerated.OnSuccessDropItemList onSuccess, OnFailure onFailure)
        {
            UserMeteorDropItemListRequest request = new UserMeteorDropItemListRequest();
            if (page != null)
            {
                request.parameters.Add("page", page.Value);
            }
            request.parameters.Add("meteor_result", meteorResult);
            request.parameters.Add("event_id", eventId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    UserMeteorDropItemListResponse response = metadata.backendResult.responseObject.GetContent<UserMeteorDropItemListResponse>();
                    onSuccess(response.userMeteorDropItems, response.pager);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
