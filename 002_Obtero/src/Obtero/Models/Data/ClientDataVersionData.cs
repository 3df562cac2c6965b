/*
 * Plain serializable record of a client data version and a bundle version string that starts as
 * "0".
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
	public class ClientDataVersionData {
		public int clientDataVersion;
		public string bundleVersion = "0";

		public ClientDataVersionData() {
		}
	}
}
