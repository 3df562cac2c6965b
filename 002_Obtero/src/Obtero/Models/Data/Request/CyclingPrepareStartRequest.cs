/*
 * Describes the POST endpoint cycling/prepare_start, with no signature required and six required
 * parameters: session, event_id, practice_id, ability_type, cutie_id and is_use_amulet.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CyclingPrepareStartRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CyclingPrepareStartRequest() {}
		public override string path { get { return "cycling/prepare_start"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// The first read adds all six keys and caches the table. Later reads return it
				// unchanged unless a caller has edited it.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("practice_id", Requirement.Required);
				_parameterKeys.Add("ability_type", Requirement.Required);
				_parameterKeys.Add("cutie_id", Requirement.Required);
				// Required here, as it is in CyclingCompleteRequest.
				_parameterKeys.Add("is_use_amulet", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
