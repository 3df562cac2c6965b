using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class DebugService : DebugServiceGenerated
    {
        public override void GameDrawLots(OnSuccessGameDrawLots onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }

        public override void GameAnnounceStarter(long gameId, OnSuccessGameAnnounceStarter onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }

        public override void GameStartInning(long gameId, OnSuccessGameStartInning onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }

        public override void GamePostProcess(long gameId, OnSuccessGamePostProcess onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }
    }
}
