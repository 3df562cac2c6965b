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
	/// Stores the client data version. bundleVersion defaults to the string "0" rather than null.
	/// </summary>
	[System.Serializable]
	public class ClientDataVersionData {
		public int clientDataVersion;
		public string bundleVersion = "0";

		public ClientDataVersionData() {
		}
	}
}
