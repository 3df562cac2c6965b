using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    public class TeamFarmService : TeamFarmServiceGenerated
    {
        public override void FarmTransfer(int teamId, OnSuccessFarmTransfer onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }

        public override void FarmAppealRegister(int leagueID, System.Collections.Generic.List<int> answerIds, string appeal, OnSuccessFarmAppealRegister onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }

        public override void FarmAppealInfo(OnSuccessFarmAppealInfo onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }

        public override void FarmAppealCancel(OnSuccessFarmAppealCancel onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }

        public override void FarmAppealListInfo(int leagueID, OnSuccessFarmAppealListInfo onSuccess, OnFailure onFailure)
        {
            // TODO no request
        }
    }
}
