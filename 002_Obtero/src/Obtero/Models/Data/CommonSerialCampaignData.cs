/*
 * A serial-code campaign from JSON with a name, platform type, optional usage counts, a notice and
 * its incentive list. It also has an id and an active period for IdentifiableEntity and
 * TermEntity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class CommonSerialCampaignData : AbstractEntity, IdentifiableEntity, TermEntity {
		int _id;
		System.DateTime _startAt;
		System.DateTime _endAt;
		[JsonProperty("name")]
		public string name;
		/// <summary>
		/// Stored as a plain int rather than as PlatformType, so comparing it with the enum needs a
		/// cast.
		/// </summary>
		[JsonProperty("platform_type")]
		public int platformType;
		/// <summary>
		/// Both counts are nullable and stay null when the JSON omits them.
		/// </summary>
		[JsonProperty("max_usable_count")]
		public int? maxUsableCount;
		[JsonProperty("use_serial_count")]
		public int? useSerialCount;
		[JsonProperty("notice")]
		public string notice;
		[JsonProperty("common_serial_campaign_incentives")]
		public List<CommonSerialCampaignIncentiveData> commonSerialCampaignIncentives;

		public CommonSerialCampaignData() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
		[JsonProperty("start_at"), JsonConverter (typeof (DateTimeConverter))]
		public virtual System.DateTime startAt {
			get { return _startAt; }
			set { this._startAt = value; }
		}
		[JsonProperty("end_at"), JsonConverter (typeof (DateTimeConverter))]
		public virtual System.DateTime endAt {
			get { return _endAt; }
			set { this._endAt = value; }
		}

		public enum PlatformType {
			iOS = 1,
			Android = 2,
			All = 3,
		}
	}
}
