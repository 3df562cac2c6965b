/*
 * Fetches interleague team and block rankings, the showcase history for a date, and the champion
 * list, and stores each result in the GameState held by StateManager. The two ranking calls
 * compare the revision id in the response with the one GameState recorded last. If it changed, the
 * cached ranking pages are cleared before the new page is stored, and the callback learns this
 * through isUpdated. GetState creates and registers an empty GameState on first use, so the
 * callbacks can write to it without a null check.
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
    public class InterleagueService : InterleagueServiceGenerated
    {
        /// <summary>
        /// The default row count, used whenever a caller passes rows of zero or less.
        /// </summary>
        public const int NumPageRowsAtOnce = 30;

        public InterleagueService () : base()
        {}


        public override void TeamRanking (
            int? page,
            int? leagueId,
            int? teamId,
            int rows,
            OnSuccessTeamRanking onSuccess,
            OnFailure onFailure)
        {
            var requestData = new InterleagueTeamRankingRequest();
            // A null or non-positive page becomes 1: page null or 0 sends 1, page 3 sends 3.
            requestData.parameters.Add ("page", page.HasValue && 0 < page.Value ? page.Value : 1);
            // rows -1 or 0 sends 30, and rows 10 sends 10.
            requestData.parameters.Add ("rows", rows <= 0 ? NumPageRowsAtOnce : rows);
            // 任意：表示するTeamRankingを絞って取得したい場合
            if (teamId.HasValue) requestData.parameters.Add ("team_id", teamId.Value);
            // team_id and league_id are optional and are added only when they have a value.
            if (leagueId.HasValue) requestData.parameters.Add ("league_id", leagueId.Value);
            
            ApplicationLogic.Instance.Execute (requestData, (Metadata metadata) => {
                if (metadata.isSuccess) {
                    var response = metadata.backendResult.responseObject.GetContent <InterleagueTeamRankingResponse>();
                    var gameState = GetState ();
                    // Compares the team ranking revision stored in GameState with the one in the
                    // response.
                    var isUpdated = IsUpdated (gameState.interleagueTeamRankingRevisionId, response.interleagueRankingRevisionId);
                    if (isUpdated)
                        gameState.ClearTeamRankingDatas ();
                    // Storing comes after the optional clear, so after a revision change the cache
                    // holds only this page.
                    gameState.StoreTeamRankingResponse (response);
                    // The first callback argument is always null here.
                    onSuccess (null, response.interleagueTeamRanking, response.teamRankings, response.pager, response.updatedAt, isUpdated);
                } else {
                    onFailure (metadata);
                }
            });
        }


        public override void BlockRanking (
            int? page,
            int? leagueId,
            int? blockId,
            int rows,
            OnSuccessBlockRanking onSuccess,
            OnFailure onFailure)
        {
            var requestData = new InterleagueBlockRankingRequest ();
            requestData.parameters.Add ("page", page.HasValue && 0 < page.Value ? page.Value : 1);
            requestData.parameters.Add ("rows", rows <= 0 ? NumPageRowsAtOnce : rows);
            // 任意：表示するBlockRankingを絞って取得したい場合
            if (blockId.HasValue) requestData.parameters.Add ("block_id", blockId.Value);
            if (leagueId.HasValue) requestData.parameters.Add ("league_id", leagueId.Value);

            ApplicationLogic.Instance.Execute (requestData, (Metadata metadata) => {
                if (metadata.isSuccess) {
                    var response = metadata.backendResult.responseObject.GetContent <InterleagueBlockRankingResponse>();
                    var gameState = GetState ();
                    // Block rankings use their own stored revision field, so the team and block
                    // caches are invalidated independently.
                    var isUpdated = IsUpdated (gameState.intereagueBlockRankingRevisionId, response.interleagueRankingRevisionId);
                    if (isUpdated)
                        gameState.ClearBlockRankingDatas ();
                    gameState.StoreBlockRankingResponse (response);
                    onSuccess (response.interleagueBlockRanking, response.blockRankings, response.pager, response.updatedAt, isUpdated);
                } else {
                    onFailure (metadata);
                }
            });
        }


        public override void ShowcaseHistory (string date, OnSuccessShowcaseHistory onSuccess, OnFailure onFailure)
        {
            var requestData = new InterleagueShowcaseHistoryRequest ();
            requestData.parameters.Add ("date", date);
            
            ApplicationLogic.Instance.Execute (requestData, (Metadata metadata) => {
                if (metadata.isSuccess) {
                    var response = metadata.backendResult.responseObject.GetContent <InterleagueShowcaseHistoryResponse>();
                    var gameState = GetState ();                    
                    // The start date and history list are replaced wholesale rather than merged,
                    // and onSuccess gets no arguments, so callers read the history from GameState.
                    gameState.historyStartDate = response.startDate;
                    gameState.historys = response.showcaseHistories;
                    onSuccess ();
                } else {
                    onFailure (metadata);
                }
            });
        }


        public override void ChampionList (
            int? page,
            int leagueId,
            OnSuccessChampionList onSuccess,
            OnFailure onFailure)
        {
            var requestData = new InterleagueChampionListRequest ();
            requestData.parameters.Add ("page", page.HasValue && 0 < page.Value ? page.Value : 1);
            requestData.parameters.Add ("league_id", leagueId);
            
            ApplicationLogic.Instance.Execute (requestData, (Metadata metadata) => {
                if (metadata.isSuccess) {
                    var response = metadata.backendResult.responseObject.GetContent <InterleagueChampionListResponse>();
                    var gameState = GetState ();
                    // Champion pages are handed to championHistoryData, which does its own
                    // storing.
                    gameState.championHistoryData.StoreResponse (response);
                    onSuccess (response.interleagueChampionBlocks, response.pager);
                } else {
                    onFailure (metadata);
                }
            });
        }

        /// <summary>
        /// True only when something was stored before and the server sent a different revision:
        /// prev 0 gives false, prev 5 with current null gives false, prev 5 with current 5 gives
        /// false, and prev 5 with current 6 gives true.
        /// </summary>
        private bool IsUpdated (int prev, int? current)
        {
            return 0 < prev && current.HasValue && prev != current.Value;
        }

        public GameState.GameDetailData GetSelectedGameDetail()
        {
            // Returns whatever selectedGame the shared state currently holds.
            return GetState().selectedGame; 
        }

        public GameState GetState ()
        {
            // The state is created lazily and registered with StateManager, so later lookups
            // return the same instance.
            var state = StateManager.Instance.GetState <GameState>();
            if (state == null) {
                state = new GameState();
                StateManager.Instance.SetState (state);
            }
            return state;
        }
    }
}
