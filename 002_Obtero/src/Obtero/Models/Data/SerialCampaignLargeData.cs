/*
 * Holds a serial campaign's definition: id, name, target platform, an active window from start_at
 * to end_at, usage limits, notice text and the list of incentives it grants.
 */
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data {
	[Serializable]
	public class SerialCampaignLargeData: AbstractEntity, IdentifiableEntity, TermEntity
	{
        /// <summary>
        /// Numbers the platforms as 1 for iOS, 2 for Android and 3 for all. The platformType field
        /// below stays a raw int, so comparing the two needs a cast.
        /// </summary>
        public enum CampaignPlatformType
        {
            iOS = 1,
            Android = 2,
            All = 3
        }

		public SerialCampaignLargeData() { }
		
		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { _id = value; }
		}
		private int _id;
		[JsonProperty("name")]
		public string name;
		[JsonProperty("platform_type")]
		public int platformType;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("start_at")]
		public virtual System.DateTime startAt {
			get { return _startAt; }
			set { _startAt = value; }
		}
		private System.DateTime _startAt;
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("end_at")]
		public virtual System.DateTime endAt {
			get { return _endAt; }
			set { _endAt = value; }
		}
		private System.DateTime _endAt;
		/// <summary>
		/// Nullable, so a missing or null JSON value leaves null here instead of 0; callers can
		/// tell an absent limit apart from a limit of zero.
		/// </summary>
		[JsonProperty("max_usable_count")]
		public int? maxUsableCount;
		[JsonProperty("use_serial_count")]
		public int? useSerialCount;
		[JsonProperty("notice")]
		public string notice;
		[JsonProperty("serial_campaign_incentives")]
		public List<SerialCampaignIncentiveLargeData> serialCampaignIncentives;
	}
}
