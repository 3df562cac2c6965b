/*
 * Wraps two viral-campaign requests. The detail request unpacks its response into four callback
 * arguments. The team transfer sends a code with a device id, stores the returned team in
 * MyUserData, and first loads the game list if none has been fetched yet.
 */
using System.Collections.Generic;
using Obtero;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Logic;

namespace Obtero.Service
{
	public class ViralCampaignService : ViralCampaignServiceGenerated
	{
		public override void ViralCampaignDetail(OnSuccessViralCampaignDetail onSuccess, OnFailure onFailure)
		{
			ViralCampaignDetailRequest request = new ViralCampaignDetailRequest();
			
			ApplicationLogic.Instance.Execute(request, metadata =>
			                                  {
				if(metadata.isSuccess)
				{
					var response = metadata.backendResult.responseObject.GetContent<ViralCampaignDetailResponse>();
					
					onSuccess(response.viralCampaignId, response.teamViralCampaign, response.userViralCampaign, response.borderLine);
				}
				else
				{
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Overload that takes the device id from the registration service.
		/// </summary>
		public void ViralCampaignTeamTransfer(string code, OnSuccessViralCampaignTeamTransfer onSuccess, OnFailure onFailure)
		{
			ViralCampaignTeamTransfer(code, RegisterServiceGenerated.New().GetDeviceId(), onSuccess, onFailure);
		}
		
		public override void ViralCampaignTeamTransfer(string code, string deviceId, OnSuccessViralCampaignTeamTransfer onSuccess, OnFailure onFailure)
		{
			ViralCampaignTeamTransferRequest request = new ViralCampaignTeamTransferRequest();
			
			request.parameters.Add("code", code);
			request.parameters.Add("device_id", deviceId);
			
			ApplicationLogic.Instance.Execute(request, metadata =>
			                                  {
				if(metadata.isSuccess)
				{
					var response = metadata.backendResult.responseObject.GetContent<ViralCampaignTeamTransferResponse>();
					MyUserData.Instance.UpdateUserTeamData(response.team);
					
					// With no cached game list, success is reported only after GameService.List
					// finishes; a list failure goes to onFailure even though the transfer itself
					// succeeded.
					if(MyUserData.Instance.gameListResponse == null)
					{
						GameServiceGenerated service = GameServiceGenerated.New();
						service.List(
							() => onSuccess(response.teamViralCampaign, response.userViralCampaign, response.team),
							(meta) => onFailure(meta));
					}
					else
					{
						onSuccess(response.teamViralCampaign, response.userViralCampaign, response.team);
					}
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
	
	}
}
