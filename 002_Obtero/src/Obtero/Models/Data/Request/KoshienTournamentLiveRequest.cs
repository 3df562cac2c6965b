/*
 * Describes a GET request to "koshien/tournament_live" through AbstractRequest overrides. The keys
 * session, season_id and league_id are all Required, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class KoshienTournamentLiveRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public KoshienTournamentLiveRequest()
		{
		}

		public override string path
		{
			get { return "koshien/tournament_live"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The keys match KoshienTournamentRequest exactly; the two classes differ only in
				// path.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("season_id", Requirement.Required);
				_parameterKeys.Add("league_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
