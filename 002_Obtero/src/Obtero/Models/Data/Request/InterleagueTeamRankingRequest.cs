/*
 * Describes a GET request to "interleague/team_ranking" through AbstractRequest overrides. The
 * keys session and rows are Required, page, league_id and team_id are Optional, and no signature
 * is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class InterleagueTeamRankingRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public InterleagueTeamRankingRequest()
		{
		}

		public override string path
		{
			get { return "interleague/team_ranking"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("page", Requirement.Optional);
				_parameterKeys.Add("league_id", Requirement.Optional);
				_parameterKeys.Add("team_id", Requirement.Optional);
				// rows is listed after the Optional keys but is Required, like session.
				_parameterKeys.Add("rows", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
