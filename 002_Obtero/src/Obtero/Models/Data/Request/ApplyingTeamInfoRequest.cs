/*
 * Describes an unsigned POST to "team/applying_team" whose only required key is farm_league_id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ApplyingTeamInfoRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public ApplyingTeamInfoRequest ()
		{
		}

		public override string path {
			get {
				return "team/applying_team";
			}
		}

		public override BackendRequest.RequestMethod requestMethod {
			get {
				return BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// Built once and cached. There is no session key, so isSessionRequired and
		/// isConnectionIdRequired are both false.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}

				this._parameterKeys = new Dictionary<string, Requirement> ();
				this._parameterKeys.Add ("farm_league_id", Requirement.Required);

				return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get {
				return false;
			}
		}
	}
}
