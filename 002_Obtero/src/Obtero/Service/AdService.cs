/*
 * Sends ad reward and ad count requests to the backend, passing the ad id as ad_id. On success the
 * parsed response fields go to the success callback, and on failure the raw metadata goes to the
 * failure callback.
 */
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Logic;
using Beltelio.Logic.Backend;

namespace Obtero.Service {
    public class AdService : AdServiceGenerated {
        /// <summary>The ads whose rewards the server counts (sent as ad_id).</summary>
        public enum AdType {
            Movie = 1,
            VipDialog = 2,
        }

        /// <summary>
        /// Passes the server's message and today's remaining count to the caller. No local user
        /// data is changed.
        /// </summary>
        public override void SendReward(int adId, OnSuccessSendReward onSuccess, OnFailure onFailure) {
            AdRewardRequest request = new AdRewardRequest();
            request.parameters.Add("ad_id", adId);
            ApplicationLogic.Instance.Execute(request, metadata => {
                if(metadata.isSuccess) {
                    AdRewardResponse response = metadata.backendResult.responseObject.GetContent<AdRewardResponse>();
                    onSuccess(response.message, response.todayRemainingTimes);
                } else {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Passes today's total and remaining counts straight from the response.
        /// </summary>
        public override void AdCount(int adId, OnSuccessSendCount onSuccess, OnFailure onFailure) {
            AdCountRequest request = new AdCountRequest();
            request.parameters.Add("ad_id", adId);
            ApplicationLogic.Instance.Execute(request, metadata => {
                if (metadata.isSuccess) {
                    AdCountResponse response = metadata.backendResult.responseObject.GetContent<AdCountResponse>();
                    onSuccess(response.todayTotalTimes, response.todayRemainingTimes);
                } else {
                    onFailure(metadata);
                }
            });
        }
    }
}
