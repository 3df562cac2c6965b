/*
 * Describes the POST endpoint cutie/growth_item/instant_complete, with no signature required. It
 * takes the same required cutie_growth_item_id as the consume request, plus an optional
 * position_type.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CutieGrowthItemInstantCompleteRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CutieGrowthItemInstantCompleteRequest() {}
		public override string path { get { return "cutie/growth_item/instant_complete"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Cached after the first read; every read after that returns the same dictionary
				// instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("cutie_growth_item_id", Requirement.Required);
				// Marked Requirement.Optional, unlike the two keys above it.
				_parameterKeys.Add("position_type", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
