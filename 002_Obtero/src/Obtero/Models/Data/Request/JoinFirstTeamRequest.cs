/*
 * Describes a POST request to "join_first_team" through AbstractRequest overrides. It needs a
 * Required session and a Required team_id, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class JoinFirstTeamRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public JoinFirstTeamRequest()
		{
		}

		public override string path
		{
			get { return "join_first_team"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The key table is made on first access and kept in the field, so later accesses
				// reuse it.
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
