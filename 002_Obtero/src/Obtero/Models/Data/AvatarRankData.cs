/*
 * Holds one avatar rank row read from JSON: an id for IdentifiableEntity, a growth type, a long
 * rank value and a border.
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
	public class AvatarRankData : AbstractEntity, IdentifiableEntity {
		int _id;
		[JsonProperty("growth_type")]
		public int growthType;
		[JsonProperty("rank")]
		public long rank;
		[JsonProperty("border")]
		public int border;

		public AvatarRankData() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
	}
}
