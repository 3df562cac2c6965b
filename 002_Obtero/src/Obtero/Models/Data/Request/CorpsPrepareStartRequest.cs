/*
 * Describes the POST endpoint raid/corps/prepare_start, with no signature required and four
 * required parameters: session, event_id, ability_type and team_corps_raid_enemy_id.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CorpsPrepareStartRequest : AbstractRequest {
		/// <summary>
		/// Null until parameterKeys is first read; after that it holds the one table this instance
		/// hands out.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public CorpsPrepareStartRequest() {}
		public override string path { get { return "raid/corps/prepare_start"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// The Add calls run only on the first read, and the four keys are distinct, so
				// Dictionary.Add never meets a duplicate here.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("ability_type", Requirement.Required);
				_parameterKeys.Add("team_corps_raid_enemy_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
