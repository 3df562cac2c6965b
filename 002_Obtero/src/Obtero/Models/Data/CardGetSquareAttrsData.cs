/*
 * Square attributes listing the item ids that a card-get square gives; Merge copies only the
 * shared stories.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class CardGetSquareAttrsData : SquareAttrsBase {
		[JsonProperty("item_ids")]
		public List<int> itemIds;

		public  CardGetSquareAttrsData() {
		}

		public virtual void Merge(Obtero.Models.Data.SquareAttrsBase data) {
			this.stories = data.stories;
		}
	}
}
