/*
 * Holds the team and user campaign details plus the team data returned by a campaign transfer.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class ViralCampaignTeamTransferResponse : AbstractEntity
	{
		#region ViralCampaignTeamTransferResponse_1

		[JsonProperty("team_viral_campaign")]
		
		public TeamViralCampaignDetailData teamViralCampaign = default(TeamViralCampaignDetailData);
		#endregion

		#region ViralCampaignTeamTransferResponse_2

		[JsonProperty("user_viral_campaign")]
		
		public UserViralCampaignDetailData userViralCampaign = default(UserViralCampaignDetailData);
		#endregion

		#region ViralCampaignTeamTransferResponse_3

		/// <summary>
		/// Bound to the same "team" key and TeamLargeData type that TeamTransferResponse uses.
		/// </summary>
		[JsonProperty("team")]
		
		public TeamLargeData team = default(TeamLargeData);
		#endregion
	}
}
