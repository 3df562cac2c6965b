using Obtero.Models.Data;

namespace Obtero.Service
{
    /// <summary>
    /// The debug game calls have no request in this build (the release server answers none), so
    /// each one fails at once with a client error.
    /// </summary>
    public class DebugService : DebugServiceGenerated
    {
        public override void GameDrawLots(OnSuccessGameDrawLots onSuccess, OnFailure onFailure)
        {
            onFailure(Metadata.CreateError());
        }

        public override void GameAnnounceStarter(long gameId, OnSuccessGameAnnounceStarter onSuccess, OnFailure onFailure)
        {
            onFailure(Metadata.CreateError());
        }

        public override void GameStartInning(long gameId, OnSuccessGameStartInning onSuccess, OnFailure onFailure)
        {
            onFailure(Metadata.CreateError());
        }

        public override void GamePostProcess(long gameId, OnSuccessGamePostProcess onSuccess, OnFailure onFailure)
        {
            onFailure(Metadata.CreateError());
        }
    }
}
