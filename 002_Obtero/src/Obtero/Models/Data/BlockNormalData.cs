/*
 * Adds a sequence number and a team count to the minimal block fields.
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
	public class BlockNormalData : BlockMinimumData {
		[JsonProperty("seq_number")]
		public int seqNumber;
		[JsonProperty("team_num")]
		public int teamNum;

		public BlockNormalData() {
		}

		/// <summary>
		/// Copies only the BlockMinimumData fields; seqNumber and teamNum keep their current
		/// values.
		/// </summary>
		public virtual void Merge(Obtero.Models.Data.BlockMinimumData data) {
			this.id = data.id;
			this.name = data.name;
			this.leagueId = data.leagueId;
			this.playableTeamNum = data.playableTeamNum;
			this.lobiGroupUid = data.lobiGroupUid;
		}
	}
}
