/*
 * A viral campaign record for a team, together with the list of user campaign entries attached to
 * it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamViralCampaignDetailData : TeamViralCampaignLargeData
	{

		/// <summary>
		/// ユーザーキャンペーン情報
		/// </summary>
		[JsonProperty("user_viral_campaigns")]
		public List<UserViralCampaignDetailData> userViralCampaigns;

		/// <summary>
		/// Copies the five campaign fields from data. userViralCampaigns keeps its current list.
		/// </summary>
		public virtual void Merge(TeamViralCampaignLargeData data)
		{
			id = data.id;
			teamId = data.teamId;
			viralCampaignId = data.viralCampaignId;
			code = data.code;
			isDisable = data.isDisable;
		}

	}
}
