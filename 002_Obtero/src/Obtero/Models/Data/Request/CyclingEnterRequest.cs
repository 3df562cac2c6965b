/*
 * Describes the POST endpoint cycling/enter, with no signature required, requiring session,
 * event_id, practice_id and player_id.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CyclingEnterRequest : AbstractRequest {
		/// <summary>
		/// Null until parameterKeys is first read; then it holds the single shared table.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public CyclingEnterRequest() {}
		public override string path { get { return "cycling/enter"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Every read after the first skips the four Add calls and returns the cached
				// dictionary.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("practice_id", Requirement.Required);
				_parameterKeys.Add("player_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// Entering is not flagged for a signature.
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
