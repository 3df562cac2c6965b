/*
 * Describes a POST request to "player/growth_lock" through AbstractRequest overrides. The keys
 * session and player_id are Required, league_id is Optional, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class GrowthLockRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public GrowthLockRequest()
		{
		}

		public override string path
		{
			get { return "player/growth_lock"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("player_id", Requirement.Required);
				// league_id is marked Optional, unlike the other two keys; the table is built once
				// on first read and reused after that.
				_parameterKeys.Add("league_id", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
