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
        public override void Enter(int eventId, long playerId, OnSuccessEnter onSuccess, OnFailure onFailure)
        {
            DungeonEnterRequest request = new DungeonEnterRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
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

        public override void PrepareStart(int eventId, long playerId, Const.AbilityType abilityType, int selectedFloorNum, bool isBraveMode, OnSuccessPrepareStart onSuccess, OnFailure onFailure)
        {
            DungeonPrepareStartRequest request = new DungeonPrepareStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("player_id", playerId);
            request.parameters.Add("ability_type", (int)abilityType);
            request.parameters.Add("selected_floor_num", selectedFloorNum);
            request.parameters.Add("is_brave_mode", isBraveMode ? 1 : 0);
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

        public override void Start(int eventId, string token, OnSuccessStart onSuccess, OnFailure onFailure)
        {
            DungeonStartRequest request = new DungeonStartRequest();
            request.parameters.Add("event_id", eventId);
            request.parameters.Add("token", token);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    DungeonStartResponse response = metadata.backendResult.responseObject.GetContent<DungeonStartResponse>();
                    MyUserData.Instance.UpdatePhysical(response.currentPhysical, response.physicalUpdatedAt);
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
                    MyUserData.Instance.UpdatePhysical(response.currentPhysical, response.physicalUpdatedAt);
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
    }
}
