/*
 * Result of a team event cheer card with detailed cheer data; Merge copies only squares and leaves
 * teamEventCheer unchanged.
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
	public class CardTeamEventCheerDetailResultData : CardResultBase {
		[JsonProperty("team_event_cheer")]
		public TeamEventCheerDetailData teamEventCheer;

		public CardTeamEventCheerDetailResultData() {
		}

		public virtual void Merge(Obtero.Models.Data.CardResultBase data) {
			this.squares = data.squares;
		}
	}
}
