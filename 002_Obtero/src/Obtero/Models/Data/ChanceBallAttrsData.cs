/*
 * Item attributes for a chance ball, holding one float ratio read from JSON.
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
	public class ChanceBallAttrsData : ItemAttrsBase {
		[JsonProperty("ratio")]
		public float ratio;

		public ChanceBallAttrsData() {
		}

			public virtual void Merge(Obtero.Models.Data.ItemAttrsBase data) {
		}
	}
}
