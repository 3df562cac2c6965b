/*
 * Describes an unsigned GET to "raid/team/detail" that requires "session" and "event_id", the same
 * key pair as the raid detail request.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RaidTeamDetailRequest : AbstractRequest
	{
		public RaidTeamDetailRequest () : base()
		{
		}

		public override string path {
			get { return "raid/team/detail"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Lazily created on first access and then returned unchanged on each later read.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("event_id", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
