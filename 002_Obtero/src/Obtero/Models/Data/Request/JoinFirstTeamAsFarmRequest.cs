/*
 * Describes a POST request to "join_first_team_as_farm" through AbstractRequest overrides, with
 * Required session and team_id keys and no signature required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class JoinFirstTeamAsFarmRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public JoinFirstTeamAsFarmRequest()
		{
		}

		public override string path
		{
			get { return "join_first_team_as_farm"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// It declares the same two keys as JoinFirstTeamRequest; of the overridden
				// members, only path differs between the two.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("team_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
