/*
 * Result of a user event cheer card with the user's cheer record; Merge copies only the squares
 * reference and leaves userEventCheer as it was.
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
	public class CardUserEventCheerResultData : CardResultBase {
		[JsonProperty("user_event_cheer")]
		public Obtero.Models.Data.UserEventCheerLargeData userEventCheer;

		public CardUserEventCheerResultData() {
		}

		public virtual void Merge(Obtero.Models.Data.CardResultBase data) {
			this.squares = data.squares;
		}
	}
}
