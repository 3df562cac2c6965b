/*
 * Describes an unsigned GET to "ad_video/prepare_play_for_game" that needs a session, a reward id,
 * a season id and a game id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Obtero.Models.Data.Request
{
	public class AdVideoPreparePlayForGameRequest : AbstractRequest
	{
		public AdVideoPreparePlayForGameRequest ()
		{
		}

		private Dictionary<string, Requirement> _parameterKeys;

		public override string path {
			get {
				return "ad_video/prepare_play_for_game";
			}
		}

		public override BackendRequest.RequestMethod requestMethod {
			get {
				return BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// Built once and cached. Since the method is GET, isConnectionIdRequired stays false
		/// despite the session key, and Validate reports any of the four keys that is missing.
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
