/*
 * Result of a team band card carrying team band details; Merge copies only squares and leaves
 * teamBand unchanged.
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
	public class CardTeamBandResultData : CardResultBase {
		[JsonProperty("team_band")]
		public TeamBandDetailData teamBand;

		public CardTeamBandResultData() {
		}

		public virtual void Merge(Obtero.Models.Data.CardResultBase data) {
			this.squares = data.squares;
		}
	}
}
