/*
 * Holds a viral campaign's id, its team and user detail objects, and an int border line, each
 * under its own JSON key.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class ViralCampaignDetailResponse : AbstractEntity
	{
		#region ViralCampaignDetailResponse_1

		[JsonProperty("viral_campaign_id")]
		
		public int viralCampaignId = default(int);
		#endregion

		#region ViralCampaignDetailResponse_2

		[JsonProperty("team_viral_campaign")]
		
		public TeamViralCampaignDetailData teamViralCampaign = default(TeamViralCampaignDetailData);
		#endregion

		#region ViralCampaignDetailResponse_3

		[JsonProperty("user_viral_campaign")]
		
		public UserViralCampaignDetailData userViralCampaign = default(UserViralCampaignDetailData);
		#endregion

		#region ViralCampaignDetailResponse_4

		/// <summary>
		/// A plain int, so an absent "border_line" reads as 0.
		/// </summary>
		[JsonProperty("border_line")]
		
		public int borderLine = default(int);
		#endregion
	}
}
