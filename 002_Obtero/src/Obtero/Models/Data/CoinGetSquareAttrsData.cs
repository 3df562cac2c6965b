/*
 * Square attributes listing coin amounts from JSON for a coin-get square; Merge copies only the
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
	public class CoinGetSquareAttrsData : SquareAttrsBase {
		[JsonProperty("coins")]
		public List<int> coins;

		public  CoinGetSquareAttrsData() {
		}

		public virtual void Merge(Obtero.Models.Data.SquareAttrsBase data) {
			this.stories = data.stories;
		}
	}
}
