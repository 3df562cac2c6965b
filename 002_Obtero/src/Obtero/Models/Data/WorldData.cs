/*
 * Describes one game world read from JSON: display name and image, server endpoint, CDN and client
 * data locations with a data version, start time, recommendation flag, sort order and community
 * links. IsSameCode compares a given code against worldCode without regard to letter case.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class WorldData : AbstractEntity, IdentifiableEntity, SortOrderEntity {
		private int _id;
		private int? _sortOrder;
		[JsonProperty("id")]
		public virtual int id { get { return this._id; } set {this._id = value;} }
		[JsonProperty("name")]
		public string name;
		[JsonProperty("image_name")]
		public string imageName;
		[JsonProperty("world_code")]
		public string worldCode;
		[JsonProperty("end_point_url")]
		public string endPointUrl;
		[JsonProperty("client_data_version")]
		public int clientDataVersion;
		[JsonProperty("cdn_base_url")]
		public string cdnBaseUrl;
		[JsonProperty("start_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime startAt;
		[JsonProperty("client_data_url")]
		public string clientDataUrl;
		[JsonProperty("is_recommend")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isRecommend;
		/// <summary>
		/// Nullable, so a world whose JSON has no sort_order keeps null rather than 0.
		/// </summary>
		[JsonProperty("sort_order")]
		public virtual int? sortOrder { get {return this._sortOrder;} set {this._sortOrder = value;} }
		[JsonProperty("lobi_community_id")]
		public string lobiCommunityId;
		[JsonProperty("lobi_community_page_url")]
		public string lobiCommunityPageUrl;
		[JsonProperty("lobi_oauth_uri")]
		public string lobiOauthUri;

		/// <summary>
		/// 同じWorldCodeなら、trueを返す。
		/// 大文字小文字は区別しない。
		/// </summary>
		/// <returns><c>true</c>, if the code is the same, <c>false</c> otherwise.</returns>
		/// <param name="code">Code.</param>
		public bool IsSameCode(string code) {
			// Both codes are lowercased before CompareTo, so "JP1" and "jp1" count as the same;
			// ToLower and CompareTo here both follow the current culture.
			return this.worldCode.ToLower().CompareTo (code.ToLower ()) == 0;
		}
	}
}
