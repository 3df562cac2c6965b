/*
 * Extends normal block data with the koshien joinable line read from JSON.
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
	public class BlockDetailData : BlockNormalData {
		[JsonProperty("koshien_joinable_line")]
		public int koshienJoinableLine;

		public BlockDetailData() {
		}

		/// <summary>
		/// Copies every BlockNormalData field onto this object but leaves koshienJoinableLine as it
		/// was.
		/// </summary>
		public virtual void Merge(Obtero.Models.Data.BlockNormalData data) {
			this.id = data.id;
			this.name = data.name;
			this.leagueId = data.leagueId;
			this.playableTeamNum = data.playableTeamNum;
			this.lobiGroupUid = data.lobiGroupUid;
			this.seqNumber = data.seqNumber;
			this.teamNum = data.teamNum;
		}
	}
}
