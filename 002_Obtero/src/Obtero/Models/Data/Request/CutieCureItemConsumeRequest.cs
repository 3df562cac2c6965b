/*
 * Describes the POST endpoint cutie/cure_item/consume, with no signature required, requiring
 * session and cutie_cure_item_id.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CutieCureItemConsumeRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CutieCureItemConsumeRequest() {}
		public override string path { get { return "cutie/cure_item/consume"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// The null check limits the two Add calls to the first read; a second Add of the
				// same key would make Dictionary throw.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("cutie_cure_item_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// Reports that no signature is needed.
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
