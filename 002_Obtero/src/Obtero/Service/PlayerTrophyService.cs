/*
 * Requests one page of a player's trophy list, stores the whole response in the shared TrophyState
 * and passes only the pager to the caller; GetState creates and registers that state on first use.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;

namespace Obtero.Service
{
    /// <summary>
    ///(Please edit directly.)
    /// Title : 栄誉API
    /// </summary>
    public class PlayerTrophyService : PlayerTrophyServiceGenerated
    {
        /// <summary>
        /// List
        /// </summary>
        /// <description>
        /// 栄誉リスト
        /// </description>
        /// <param name="page"></param>
        /// <param name="playerId"></param>
        public override void List(int? page, long playerId, OnSuccessList onSuccess, OnFailure onFailure)
        {
            PlayerTrophyListRequest request = new PlayerTrophyListRequest();
            // A null, zero or negative page becomes 1; for example page 0 sends 1 and page 3 sends
            // 3.
            request.parameters.Add("page", page != null && page.Value > 0 ? page.Value : 1);
            request.parameters.Add("player_id", playerId);
            ApplicationLogic.Instance.Execute(request, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    PlayerTrophyListResponse content = metadata.backendResult.responseObject.GetContent<PlayerTrophyListResponse>();

                    TrophyState state = GetState();
                    // The full response is saved in the state before onSuccess runs, so it is
                    // already stored when the caller receives the pager.
                    state.SavePlayerTrophyListResponse(content);

                    onSuccess(content.pager);
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }

        /// <summary>
        /// Returns the registered TrophyState, creating one when none exists.
        /// </summary>
        public TrophyState GetState()
        {
            TrophyState state = StateManager.Instance.GetState<TrophyState>();
            if (state == null)
            {
                state = new TrophyState();
                StateManager.Instance.SetState(state);
            }
            return state;
        }
    }
}
