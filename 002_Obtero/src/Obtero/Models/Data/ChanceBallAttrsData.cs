using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Difinition;
using BeltelioUtil.Exception;
using Obtero.Models.Data.Response;
using Obtero.Commond;
using GarvatroErr = Obtero.Common.Error;

namespace Obtero.Models.Data {
	/// <summary>
	/// Item attributes with a float ratio.
	/// </summary>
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
