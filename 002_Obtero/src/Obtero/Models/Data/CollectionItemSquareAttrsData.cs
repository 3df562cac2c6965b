/*
 * Square attributes naming an item and an amount for a collection-item square; Merge copies only
 * stories, not itemId or amount.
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
	public class CollectionItemSquareAttrsData : SquareAttrsBase {
		[JsonProperty("item_id")]
		public int itemId;
		[JsonProperty("amount")]
		public int amount;

		public  CollectionItemSquareAttrsData() {
		}

		public virtual void Merge(Obtero.Models.Data.SquareAttrsBase data) {
			this.stories = data.stories;
		}
	}
}
