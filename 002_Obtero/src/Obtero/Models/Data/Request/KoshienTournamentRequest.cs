/*
 * Describes a GET request to "koshien/tournament" through AbstractRequest overrides. It requires
 * session, season_id and league_id, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class KoshienTournamentRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public KoshienTournamentRequest()
		{
		}

		public override string path
		{
			get { return "koshien/tournament"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The cached table is returned if one exists, so the three keys are added only
				// once per instance.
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
