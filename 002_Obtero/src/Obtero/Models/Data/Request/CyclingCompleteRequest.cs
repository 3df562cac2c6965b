/*
 * Describes the POST endpoint cycling/complete, flagged as needing a signature. Session, event_id,
 * token, point, raw_point, acquired_item_ids, is_perfect_run and is_use_amulet are required;
 * result_datas is optional.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CyclingCompleteRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CyclingCompleteRequest() {}
		public override string path { get { return "cycling/complete"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Nine keys are added once, on the first read; later reads return the cached
				// table.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("token", Requirement.Required);
				_parameterKeys.Add("point", Requirement.Required);
				_parameterKeys.Add("raw_point", Requirement.Required);
				_parameterKeys.Add("acquired_item_ids", Requirement.Required);
				_parameterKeys.Add("is_perfect_run", Requirement.Required);
				// The one optional key, listed between required ones.
				_parameterKeys.Add("result_datas", Requirement.Optional);
				_parameterKeys.Add("is_use_amulet", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// Returns true, marking this request as signed, as CyclingConsumeItemRequest and
		/// DuelCompleteRequest also do.
		/// </summary>
		public override bool isSignatureRequired { get { return true; } }
	}
}
