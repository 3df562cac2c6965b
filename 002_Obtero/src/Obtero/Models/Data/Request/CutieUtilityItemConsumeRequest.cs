/*
 * Describes the POST endpoint cutie/utility_item/consume, with no signature required, and four
 * required parameters: session, user_cutie_id, speciality_id and cutie_utility_item_id.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CutieUtilityItemConsumeRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CutieUtilityItemConsumeRequest() {}
		public override string path { get { return "cutie/utility_item/consume"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Builds the four-entry table lazily on the first read and returns the cached
				// instance after that.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				// The keys here are user_cutie_id and speciality_id, not the cutie_id used by
				// CutieChangeRequest.
				_parameterKeys.Add("user_cutie_id", Requirement.Required);
				_parameterKeys.Add("speciality_id", Requirement.Required);
				_parameterKeys.Add("cutie_utility_item_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
