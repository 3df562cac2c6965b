/*
 * Declares two episode fetches, each taking an episode id and passing back the episode body as a
 * string.
 */
using At.Pkgs.Logging;

namespace Obtero.Service
{
	public abstract class EpisodeServiceGenerated : AbstractService
	{
		public delegate void OnSuccessFriendship(string body);
		public abstract void Friendship(int friendshipEpisodeId, OnSuccessFriendship onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessKoshienWinningTeamFriendship(string body);
		/// <summary>
		/// The Koshien variant differs only in the id it takes.
		/// </summary>
		public abstract void KoshienWinningTeamFriendship(int koshienWinningTeamFriendshipEpisodeId, OnSuccessKoshienWinningTeamFriendship onSuccess, OnFailure onFailure);
		
		protected EpisodeServiceGenerated() {}

		public static EpisodeService New()
		{
			return new EpisodeService();
		}
	}
}
