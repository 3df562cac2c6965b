/*
 * Describes one large banner read from JSON: its display type, asset bundle name, link and sort
 * order, plus an id and start and end times that satisfy IdentifiableEntity and TermEntity.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class BannerLargeData : AbstractEntity, IdentifiableEntity, TermEntity {
		int _id;
		System.DateTime _startAt;
		System.DateTime _endAt;
		[JsonProperty("type")]
		public BannerLargeData.BannerType type;
		[JsonProperty("assetbundle_name")]
		public string assetbundleName;
		[JsonProperty("link")]
		public string link;
		[JsonProperty("sort_order")]
		public int sortOrder;

		public BannerLargeData() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
		/// <summary>
		/// Both start and end times are parsed by the project's DateTimeConverter rather than
		/// Json.NET's default date handling.
		/// </summary>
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

		/// <summary>
		/// Members are matched against the numeric JSON type field, so renumbering them would
		/// misread incoming data.
		/// </summary>
		public enum BannerType {
			MyPage = 1,
			GoldCampaign = 5,
			MyPageOtherThanBeginners = 6,
			MyPageBeginnersOnly = 7,
			GoldCampaignBeginnersOnly = 8,
		}
	}
}
