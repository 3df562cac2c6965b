/*
 * Describes the POST endpoint cutie/growth_item/consume, with no signature required, requiring
 * session and cutie_growth_item_id.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CutieGrowthItemConsumeRequest : AbstractRequest {
		/// <summary>
		/// Holds the parameter table once it is built; null means parameterKeys has not been read
		/// yet.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public CutieGrowthItemConsumeRequest() {}
		public override string path { get { return "cutie/growth_item/consume"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// The null check returns the cached table, so the Add calls below run only once
				// per instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("cutie_growth_item_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
