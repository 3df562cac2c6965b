/*
 * Describes an unsigned POST to "ad_video/receive_reward" that needs a session, an
 * ad_video_reward_id and an ad_video_token.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
	public class AdVideoReceiveRewardRequest : AbstractRequest
	{
		public AdVideoReceiveRewardRequest ()
		{
		}

		private Dictionary<string, Requirement> _parameterKeys;

		public override string path {
			get {
				return "ad_video/receive_reward";
			}
		}

		public override BackendRequest.RequestMethod requestMethod {
			get {
				return BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// Built once and cached. A POST with a session key, so isSessionRequired and
		/// isConnectionIdRequired are both true, and Validate reports any of the three keys that is
		/// missing.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}

				this._parameterKeys = new Dictionary<string, Requirement> ();
				this._parameterKeys.Add ("session", Requirement.Required);
				this._parameterKeys.Add ("ad_video_reward_id", Requirement.Required);
				this._parameterKeys.Add ("ad_video_token", Requirement.Required);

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
