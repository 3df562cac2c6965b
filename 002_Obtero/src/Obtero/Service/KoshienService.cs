/*
 * Fetches Koshien tournament data in a standard and a live variant, plus the paged list of past
 * Koshien entries. Both tournament calls add the response's season to MasterDataManager before
 * onSuccess, so code in the callback can look that season up there. The list call stores its page
 * in the koshienHistoryData of a GameState. GetState obtains that GameState through
 * GameServiceGenerated.New() rather than holding state of its own.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Logic.Backend;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class KoshienService : KoshienServiceGenerated
    {
        public KoshienService () : base()
        {}


        public override void KoshienTournament (
            int seasonId,
            int leagueId,
            OnSuccessKoshienTournament onSuccess,
            OnFailure onFailure)
        {
            var requestData = new KoshienTournamentRequest();
            // Season and league ids are both required and are sent unchecked.
            requestData.parameters.Add ("season_id", seasonId);
            requestData.parameters.Add ("league_id", leagueId);
            
            ApplicationLogic.Instance.Execute (
                requestData,
                (Metadata metadata) => {
                    if (metadata.isSuccess) {
                        var response = metadata.backendResult.responseObject.GetContent <KoshienTournamentResponse>();

                        //MasterDataに追記保管する。
                        MasterDataManager.AddSeasonDictionary(response.season);
                        
                        // The whole response goes to the callback.
                        onSuccess (response);
                    } else {
                        onFailure (metadata);
                    }
                }
            );
        }


        public override void KoshienTournamentLive (
            int seasonId,
            int leagueId,
            OnSuccessKoshienTournamentLive onSuccess,
            OnFailure onFailure)
        {
            // Sends the same parameters as KoshienTournament but uses a different request type.
            var requestData = new KoshienTournamentLiveRequest ();
            requestData.parameters.Add ("season_id", seasonId);
            requestData.parameters.Add ("league_id", leagueId);
            
            ApplicationLogic.Instance.Execute (
                requestData,
                (Metadata metadata) => {
                    if (metadata.isSuccess) {
                        // The live response is parsed into the same KoshienTournamentResponse type
                        // as the standard call.
                        var response = metadata.backendResult.responseObject.GetContent <KoshienTournamentResponse>();
                        
                        //MasterDataに追記保管する。
                        MasterDataManager.AddSeasonDictionary(response.season);
                        
                        onSuccess (response);
                    } else {
                        onFailure (metadata);
                    }
                }
            );
        }


        public override void KoshienList (
            int? page,
            int leagueId,
            OnSuccessKoshienList onSuccess,
            OnFailure onFailure)
        {
            var requestData = new KoshienListRequest ();
            // A null or non-positive page becomes 1; league_id is always sent.
            requestData.parameters.Add ("page", page.HasValue && 0 < page.Value ? page.Value : 1);
            requestData.parameters.Add ("league_id", leagueId);
            
            ApplicationLogic.Instance.Execute (
                requestData,
                (Metadata metadata) => {
                    if (metadata.isSuccess) {
                        var response = metadata.backendResult.responseObject.GetContent <KoshienListResponse>();
                        var gameState = GetState ();
                        // The page is stored before onSuccess, so the callback can read it from
                        // GameState as well as from its arguments.
                        gameState.koshienHistoryData.StoreResponse (response);
                        onSuccess (response.koshienEntryTeams, response.pager);
                    } else {
                        onFailure (metadata);
                    }
                }
            );
        }



        public GameState GetState ()
        {
            // A new GameServiceGenerated instance is created on each call and used only as a route
            // to the state.
            return GameServiceGenerated.New ().GetState ();
        }
    }
}
