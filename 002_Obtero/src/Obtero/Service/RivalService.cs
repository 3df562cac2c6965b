/*
 * Fetches a user's rivals for one event from the backend and hands the list to the caller's
 * delegate.
 */
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.Data.Request;
using Obtero.Logic;
using Beltelio.Logic.Backend;

namespace Obtero.Service
{
    public class RivalService : RivalServiceGenerated
    {
        public RivalService()
        {
        }

        /// <summary>
        /// Sends event_id only. On success it passes the response's userRivals to onSuccess;
        /// otherwise the Metadata goes to onFailure unchanged.
        /// </summary>
        public override void List(int eventId, OnSuccessList onSuccess, AbstractService.OnFailure onFailure)
        {
            var request = new RivalListRequest();

            request.parameters.Add("event_id", eventId);

            ApplicationLogic.Instance.Execute(request, delegate (Metadata metadata)
            {
                if (metadata.isSuccess)
                {
                    var responseData = metadata.backendResult.responseObject.GetContent<RivalListResponse>();
                    onSuccess(responseData.userRivals);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
