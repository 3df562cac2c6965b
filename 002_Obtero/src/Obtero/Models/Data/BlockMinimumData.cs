/*
 * Holds the minimal block fields from JSON and resolves the block's league lazily from master data
 * by leagueId.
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
	public class BlockMinimumData : AbstractEntity, IdentifiableEntity {
		LeagueMinimumData _league;
		int _id;
		[JsonProperty("name")]
		public string name;
		[JsonProperty("league_id")]
		public int leagueId;
		[JsonProperty("playable_team_num")]
		public int playableTeamNum;
		[JsonProperty("lobi_group_uid")]
		public string lobiGroupUid;

		public BlockMinimumData() {
		}

		/// <summary>
		/// The league is looked up on the first read and then cached, and JsonIgnore keeps it out
		/// of serialization. A null lookup result is retried on the next read. A later change to
		/// leagueId does not refresh a league that is already cached.
		/// </summary>
		[JsonIgnore]
		public LeagueMinimumData league {
			get { 
				if (this._league == null) {
					this._league = Obtero.Common.MasterDataManager.GetLeagueData (this.leagueId);
				}
				return this._league;
			}
		}

		/// <summary>
		/// Removes every occurrence of the fixed suffix text from name.
		/// </summary>
		public string GetShortName() {
			return name.Replace("賽區", string.Empty);
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
	}
}
