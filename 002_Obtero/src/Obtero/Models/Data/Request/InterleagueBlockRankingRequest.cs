/*
 * Describes a GET request to "interleague/block_ranking" through AbstractRequest overrides. The
 * keys session and rows are Required, page, league_id and block_id are Optional, and no signature
 * is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class InterleagueBlockRankingRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public InterleagueBlockRankingRequest()
		{
		}

		public override string path
		{
			get { return "interleague/block_ranking"; }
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
				_parameterKeys.Add("block_id", Requirement.Optional);
				// rows is added last but is still marked Required, like session; the three keys
				// before it are Optional.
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
