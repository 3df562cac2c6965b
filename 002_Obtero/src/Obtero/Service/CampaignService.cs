/*
 * Fetches the list of serial campaigns and redeems a serial code for one campaign. Results go
 * straight to the callbacks and nothing is cached.
 */
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Logic;
using Beltelio.Logic.Backend;

namespace Obtero.Service
{
    public class CampaignService : CampaignServiceGenerated
    {
        /// <summary>
        /// Passes the response's campaign list to the success callback.
        /// </summary>
        public override void SerialCampaignListInfo(OnSuccessSerialCampaignListInfo onSuccess, OnFailure onFailure)
        {
            SerialCampaignListInfoRequest request = new SerialCampaignListInfoRequest();
            ApplicationLogic.Instance.Execute(request, meta =>
            {
                if (meta.isSuccess)
                {
                    SerialCampaignListInfoResponse response = meta.backendResult.responseObject.GetContent<SerialCampaignListInfoResponse>();
                    onSuccess(response.serialCampaigns);
                }
                else
                {
                    onFailure(meta);
                }
            });
        }

        /// <summary>
        /// Sends the campaign id and the code. The success callback takes no arguments, so the
        /// response body is not read.
        /// </summary>
        public override void SerialCampaignUseSerial(int serialCampaignId, string code, OnSuccessSerialCampaignUseSerial onSuccess, OnFailure onFailure)
        {
            SerialCampaignUseSerialRequest request = new SerialCampaignUseSerialRequest();
            request.parameters.Add("serial_campaign_id", serialCampaignId);
            request.parameters.Add("code", code);
            ApplicationLogic.Instance.Execute(request, meta =>
            {
                if (meta.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(meta);
                }
            });
        }
    }
}
