/*
 * Challenge result holding an excellent count, which stays null when the JSON omits it.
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
	public class ChallengeResultLargeData : AbstractEntity {
		[JsonProperty("excellent_count")]
		public int? excellentCount;

		public ChallengeResultLargeData() {
		}
	}
}
