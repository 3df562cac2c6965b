/*
 * Describes an unsigned POST to "ad_video/receive_reward_for_game" that needs a session, a reward
 * id, a season id, a game id and an ad_video_token.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
	public class AdVideoReceiveRewardForGameRequest : AbstractRequest
	{
		public AdVideoReceiveRewardForGameRequest ()
		{
		}

		private Dictionary<string, Requirement> _parameterKeys;

		public override string path {
			get {
				return "ad_video/receive_reward_for_game";
			}
		}

		public override BackendRequest.RequestMethod requestMethod {
			get {
				return BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// Built once and cached. A POST with a session key, so both isSessionRequired and
		/// isConnectionIdRequired are true. All five keys are Required.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}

				this._parameterKeys = new Dictionary<string, Requirement> ();
				this._parameterKeys.Add ("session", Requirement.Required);
				this._parameterKeys.Add ("ad_video_reward_id", Requirement.Required);
				this._parameterKeys.Add ("season_id", Requirement.Required);
				this._parameterKeys.Add ("game_id", Requirement.Required);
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
