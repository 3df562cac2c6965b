/*
 * Describes the POST endpoint cutie/growth_item/cancel, with no signature required. Session is its
 * only parameter, so no item id is among its keys.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CutieGrowthItemCancelRequest : AbstractRequest {
		/// <summary>
		/// Stays null until parameterKeys is first read.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public CutieGrowthItemCancelRequest() {}
		public override string path { get { return "cutie/growth_item/cancel"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Later reads return the dictionary built on the first read rather than a new one.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
