/*
 * Describes an unsigned POST to "team/applying_team" that needs a session and an is_farm flag.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ApplyingTeamRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public ApplyingTeamRequest ()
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
		/// Built once and cached. The session key on a POST makes isSessionRequired and
		/// isConnectionIdRequired both true, and Validate reports either key when it is absent.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}

				this._parameterKeys = new Dictionary<string, Requirement> ();
				this._parameterKeys.Add ("session", Requirement.Required);
				this._parameterKeys.Add ("is_farm", Requirement.Required);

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
