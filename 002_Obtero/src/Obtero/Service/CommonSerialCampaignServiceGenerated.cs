/*
 * Declares common serial campaign calls. ListInfo and Detail pass back CommonSerialCampaignData
 * through their delegates, and UseSerial submits a code. Unlike SerialCampaignUseSerial in
 * CampaignServiceGenerated, UseSerial takes no campaign id, only the code string.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class CommonSerialCampaignServiceGenerated: AbstractService
	{
		public delegate void OnSuccessListInfo(List<CommonSerialCampaignData> serialCampaigns);
		public abstract void ListInfo(OnSuccessListInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessDetail(CommonSerialCampaignData serialCampaign);
		public abstract void Detail(int commonSerialCampaignId, OnSuccessDetail onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessUseSerial();
		public abstract void UseSerial(string code, OnSuccessUseSerial onSuccess, OnFailure onFailure);
		
		protected CommonSerialCampaignServiceGenerated() {}

		public static CommonSerialCampaignService New()
		{
			return new CommonSerialCampaignService();
		}
	}
}
