/*
 * Declares debug calls for single game steps: drawing lots, announcing starters, starting an
 * inning and post-processing. Every call except GameDrawLots targets a game by its long gameId,
 * and none passes data back.
 */
using At.Pkgs.Logging;

namespace Obtero.Service
{
	public abstract class DebugServiceGenerated : AbstractService
	{
		public delegate void OnSuccessGameDrawLots();
		public abstract void GameDrawLots(OnSuccessGameDrawLots onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessGameAnnounceStarter();
		public abstract void GameAnnounceStarter(long gameId, OnSuccessGameAnnounceStarter onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessGameStartInning();
		public abstract void GameStartInning(long gameId, OnSuccessGameStartInning onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessGamePostProcess();
		public abstract void GamePostProcess(long gameId, OnSuccessGamePostProcess onSuccess, OnFailure onFailure);
		
		protected DebugServiceGenerated() {}

		public static DebugService New()
		{
			return new DebugService();
		}
	}
}
