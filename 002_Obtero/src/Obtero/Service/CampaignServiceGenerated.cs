/*
 * Declares serial campaign calls. SerialCampaignListInfo passes back a list of
 * SerialCampaignLargeData. SerialCampaignUseSerial submits a code string for a given campaign id
 * and reports only success or failure.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class CampaignServiceGenerated: AbstractService
	{
		public delegate void OnSuccessSerialCampaignListInfo(List<SerialCampaignLargeData> serialCampaigns);
		public abstract void SerialCampaignListInfo(OnSuccessSerialCampaignListInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessSerialCampaignUseSerial();
		public abstract void SerialCampaignUseSerial(int serialCampaignId, string code, OnSuccessSerialCampaignUseSerial onSuccess, OnFailure onFailure);
		
		protected CampaignServiceGenerated() {}

		public static CampaignService New()
		{
			return new CampaignService();
		}
	}
}
