/*
 * Describes the GET endpoint duel/level, with no signature required, requiring only session and
 * event_id.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelLevelRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelLevelRequest() {}
		public override string path { get { return "duel/level"; } }
		/// <summary>
		/// The only Duel request class using GET; the others use POST.
		/// </summary>
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Cached after the first read; later reads return the same two-entry dictionary.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
