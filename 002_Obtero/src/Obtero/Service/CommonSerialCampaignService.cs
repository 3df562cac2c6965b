/*
 * Wraps the common serial campaign backend calls: listing campaigns, redeeming a serial code and
 * fetching one campaign's details. Each method builds a request, runs it through
 * ApplicationLogic.Instance.Execute and, on success, passes the response content straight to
 * onSuccess without storing it. On failure, it forwards the metadata to onFailure. GetState gives
 * access to a CommonSerialCampaignState kept in StateManager, which it creates on first use.
 */
using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class CommonSerialCampaignService : CommonSerialCampaignServiceGenerated
    {

        static CommonSerialCampaignData _commonSerialCampaignData;

        /// <summary>
        /// The campaign list is handed directly to the caller; nothing is cached in state.
        /// </summary>
        public override void ListInfo(OnSuccessListInfo onSuccess, OnFailure onFailure)
        {
            var request = new CommonSerialCampaignListInfoRequest();
            ApplicationLogic.Instance.Execute(request, (meta) =>
                {
                    if (meta.isSuccess)
                    {
                        var response = meta.backendResult.responseObject.GetContent<CommonSerialCampaignListInfoResponse>();
                        onSuccess(response.commonSerialCampaigns);
                    }
                    else
                    {
                        onFailure(meta);
                    }
                }
            );
        }

        /// <summary>
        /// The code string is sent as given under "code". A success callback receives no response
        /// content, only the fact that the server accepted it.
        /// </summary>
        public override void UseSerial(string code, OnSuccessUseSerial onSuccess, OnFailure onFailure)
        {
            var request = new CommonSerialCampaignUseSerialRequest();
            request.parameters.Add("code", code);
            ApplicationLogic.Instance.Execute(request, (meta) =>
                {
                    if (meta.isSuccess)
                    {
                        onSuccess();
                    }
                    else
                    {
                        onFailure(meta);
                    }
                }
            );

        }

        /// <summary>
        /// Requests one campaign by id and passes its commonSerialCampaign object to the caller.
        /// </summary>
        public override void Detail(
          int commonSerialCampaignId,
          OnSuccessDetail onSuccess,
          OnFailure onFailure
        )
        {

            var request = new CommonSerialCampaignDetailRequest();
            request.parameters.Add("common_serial_campaign_id", commonSerialCampaignId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
                {
                    if (metadata.isSuccess)
                    {

                        var response = metadata.backendResult.responseObject.GetContent<CommonSerialCampaignDetailResponse>();

                        onSuccess(response.commonSerialCampaign);
                    }
                    else
                    {
                        onFailure(metadata);
                    }
                }
            );
        }


        /// <summary>
        /// Returns the registered CommonSerialCampaignState, or creates and registers an empty one
        /// so that later calls share it.
        /// </summary>
        public CommonSerialCampaignState GetState()
        {
            var state = StateManager.Instance.GetState<CommonSerialCampaignState>();
            if (state == null)
            {
                state = new CommonSerialCampaignState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }
    }
}
