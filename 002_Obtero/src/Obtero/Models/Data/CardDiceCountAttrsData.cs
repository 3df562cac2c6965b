/*
 * Card attributes carrying a dice count from JSON; they keep the base CanUse, so the card is
 * always usable.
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
	public class CardDiceCountAttrsData : CardAttrsBase {
		[JsonProperty("dice_count")]
		public int diceCount;

		public  CardDiceCountAttrsData() {
		}

		public virtual void Merge(Obtero.Models.Data.CardAttrsBase data) {
		}
	}
}
