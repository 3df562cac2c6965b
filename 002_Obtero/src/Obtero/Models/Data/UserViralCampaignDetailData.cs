/*
 * Extends a user's viral campaign record with the appeal player from the JSON response.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class UserViralCampaignDetailData : UserViralCampaignLargeData {
		[JsonProperty("player")]
		public AppealPlayerData player;
		/// <summary>
		/// Copies only the four base fields, leaving player unchanged.
		/// </summary>
		public virtual void Merge(UserViralCampaignLargeData data) {
			this.id = data.id;
			this.teamViralCampaignId = data.teamViralCampaignId;
			this.isFounder = data.isFounder;
			this.status = data.status;
		}
	}
}
