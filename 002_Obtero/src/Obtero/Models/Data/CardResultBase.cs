/*
 * Base for card results, holding the board squares returned in JSON, which subclasses extend with
 * card-specific data.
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
	public class CardResultBase : AbstractEntity {
		[JsonProperty("squares")]
		public List<Obtero.Models.Data.SquareData> squares;

		public CardResultBase() {
		}
	}
}
