/*
 * Master record of a viral campaign with its name, explanation, start and end times, and a lookup
 * for the incentives attached to it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class ViralCampaignLargeData : AbstractEntity, IdentifiableEntity, TermEntity {
		[JsonProperty("id")]
		public virtual int id { get; set; }
		[JsonProperty("name")]
		public string name;
		[JsonProperty("explanation")]
		public string explanation;
		[JsonProperty("start_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime startAt { get; set; }

		[JsonProperty("end_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime endAt { get; set; }

		/// <summary>
		/// Scans MasterDataManager.viralCampaignIncentives on every call and returns a new list of
		/// those whose viralCampaignId equals this id; no match gives an empty list.
		/// </summary>
		public List<ViralCampaignIncentiveLargeData> GetIncentives() {
			return MasterDataManager.viralCampaignIncentives.FindAll (
				delegate (ViralCampaignIncentiveLargeData m) {
					return m.viralCampaignId == this.id;
				}
			);
		}
	}
}
