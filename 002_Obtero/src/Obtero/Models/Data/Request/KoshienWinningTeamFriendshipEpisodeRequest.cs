/*
 * Describes a GET request to "episode/koshien_winning_team_friendship" by overriding
 * AbstractRequest. Its single Required key is koshien_winning_team_friendship_episode_id, and no
 * signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class KoshienWinningTeamFriendshipEpisodeRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public KoshienWinningTeamFriendshipEpisodeRequest()
		{
		}

		public override string path
		{
			get { return "episode/koshien_winning_team_friendship"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// No session key is declared, so once built this dictionary holds just one entry.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("koshien_winning_team_friendship_episode_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
