/*
 * Describes the POST endpoint cutie/growth_item/complete, with no signature required, taking a
 * required session and an optional position_type.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CutieGrowthItemCompleteRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CutieGrowthItemCompleteRequest() {}
		public override string path { get { return "cutie/growth_item/complete"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Built on the first read and cached in _parameterKeys for the life of the
				// instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				// Same key and Optional marking as position_type in
				// CutieGrowthItemInstantCompleteRequest.
				_parameterKeys.Add("position_type", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
