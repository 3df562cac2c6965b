/*
 * Describes an unsigned GET to "ad_video/prepare_play" that needs a session and an
 * ad_video_reward_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
	public class AdVideoPreparePlayRequest : AbstractRequest
	{
		public AdVideoPreparePlayRequest ()
		{
		}

		private Dictionary<string, Requirement> _parameterKeys;

		public override string path {
			get {
				return "ad_video/prepare_play";
			}
		}

		public override BackendRequest.RequestMethod requestMethod {
			get {
				return BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// Built once and cached. As this is a GET, the session key makes isSessionRequired true
		/// but leaves isConnectionIdRequired false.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}

				this._parameterKeys = new Dictionary<string, Requirement> ();
				this._parameterKeys.Add ("session", Requirement.Required);
				this._parameterKeys.Add ("ad_video_reward_id", Requirement.Required);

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
