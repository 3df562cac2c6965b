/*
 * Holds one cabinet row from JSON with a long id, a unit, the league it is available in and a gold
 * amount.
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
	public class CabinetData : AbstractEntity, IdentifiableLongEntity {
		long _id;
		[JsonProperty("unit")]
		public int unit;
		[JsonProperty("available_league_id")]
		public int availableLeagueId;
		[JsonProperty("gold")]
		public int gold;

		public CabinetData() {
		}

		[JsonProperty("id")]
		public virtual long id {
			get { return _id; }
			set { this._id = value; }
		}
	}
}
