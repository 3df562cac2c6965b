/*
 * Result of a team event cheer card holding cheer details; Merge copies only the squares
 * reference, not teamEventCheer.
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
	public class CardTeamEventCheerResultData : CardResultBase {
		[JsonProperty("team_event_cheer")]
		public TeamEventCheerDetailData teamEventCheer;

		public CardTeamEventCheerResultData() {
		}

		public virtual void Merge(Obtero.Models.Data.CardResultBase data) {
			this.squares = data.squares;
		}
	}
}
