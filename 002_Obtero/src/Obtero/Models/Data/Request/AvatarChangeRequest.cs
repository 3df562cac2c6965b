/*
 * Describes an unsigned POST to "avatar/change" that needs a session and a player_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
	public class AvatarChangeRequest : AbstractRequest
	{
		public AvatarChangeRequest ()
		{
		}

		private Dictionary<string, Requirement> _parameterKeys;

		public override string path {
			get {
				return "avatar/change";
			}
		}

		public override BackendRequest.RequestMethod requestMethod {
			get {
				return BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// Built once and cached. The session key on a POST makes isSessionRequired and
		/// isConnectionIdRequired both true.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}

				this._parameterKeys = new Dictionary<string, Requirement> ();
				this._parameterKeys.Add ("session", Requirement.Required);
				this._parameterKeys.Add ("player_id", Requirement.Required);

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
