/*
 * Describes the GET endpoint cutie/common_serif, with no signature required, whose only parameter
 * is the required session.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CutieCommonSerifRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CutieCommonSerifRequest() {}
		public override string path { get { return "cutie/common_serif"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Even with a single key, the table is built lazily and cached, so every read
				// after the first returns the same one-entry dictionary.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
