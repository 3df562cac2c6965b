/*
 * Describes a ranking fetch: an unsigned GET to "profile/ranking". It needs "session", "type" and
 * "rows", while "page" and "player_id" are optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileRankingRequest : AbstractRequest
	{
		public ProfileRankingRequest () : base()
		{
		}

		public override string path {
			get { return "profile/ranking"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Each key must appear once here. A repeated key would make Dictionary.Add throw an
        // ArgumentException on the first read of this property, not when the object is
        // constructed.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("page", Requirement.Optional);
			  this._parameterKeys.Add ("player_id", Requirement.Optional);
			  this._parameterKeys.Add ("type", Requirement.Required);
			  this._parameterKeys.Add ("rows", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
