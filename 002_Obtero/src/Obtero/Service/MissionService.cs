/*
 * Fetches the mission list and completes missions, either one at a time or in bulk, and keeps the
 * neighbor data in MyUserData updated from the replies. List and Complete update that data before
 * onSuccess runs. BulkComplete passes its reply straight through and updates nothing.
 * isMissionListRefetch is forwarded to the caller; nothing here fetches the list again.
 */
using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class MissionService : MissionServiceGenerated
    {
        public override void List(MissionServiceGenerated.OnSuccessList onSuccess, OnFailure onFailure)
        {
            MissionListRequest request = new MissionListRequest();
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MissionListResponse response = metadata.backendResult.responseObject.GetContent<MissionListResponse>();
                    // The neighbor list from the reply is handed to MyUserData before the caller
                    // gets the mission info.
                    MyUserData.Instance.UpdateMissionNeighbors(response.userNeighbors);
                    onSuccess(response.missionListInfo);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void Complete(int missionId, MissionServiceGenerated.OnSuccessComplete onSuccess, OnFailure onFailure)
        {
            MissionCompleteRequest request = new MissionCompleteRequest();
            request.parameters.Add("mission_id", missionId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MissionCompleteResponse response = metadata.backendResult.responseObject.GetContent<MissionCompleteResponse>();
                    // The single neighbor is read through response.missionInfo with no null check
                    // and passed to MyUserData before onSuccess.
                    MyUserData.Instance.UpdateMissionNeighbor(response.missionInfo.userNeighbor);
                    // The tutorial story and overflowUserGifts are passed to the caller and stored
                    // nowhere here.
                    onSuccess(response.missionInfo, response.tutorialStory, response.overflowUserGifts, response.isMissionListRefetch);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        public override void BulkComplete(int missionId, MissionServiceGenerated.OnSuccessBulkComplete onSuccess, OnFailure onFailure)
        {
            MissionBulkCompleteRequest request = new MissionBulkCompleteRequest();
            request.parameters.Add("mission_id", missionId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    MissionBulkCompleteResponse response = metadata.backendResult.responseObject.GetContent<MissionBulkCompleteResponse>();
                    // Unlike Complete, no neighbor update happens here, so MyUserData's neighbors
                    // are left as they were.
                    onSuccess(response.missionInfo, response.isMissionListRefetch);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
