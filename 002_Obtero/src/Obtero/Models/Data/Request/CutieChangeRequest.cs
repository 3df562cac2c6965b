/*
 * Describes the POST endpoint cutie/change, with no signature required, and with session and
 * cutie_id both required.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CutieChangeRequest : AbstractRequest {
		/// <summary>
		/// Backing field for parameterKeys, left null until the getter first builds the table.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public CutieChangeRequest() {}
		public override string path { get { return "cutie/change"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Every read after the first returns the cached table, so repeated reads yield one
				// shared dictionary.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("cutie_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
