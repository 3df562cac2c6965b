/*
 * Tournament game with its status, run totals and line type on top of the base game record, which
 * it turns into bracket item parameters. Merge refreshes the base fields from a plain game record
 * and keeps the three fields added here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Obtero.Models.Data
{
    [Serializable]
    public class KoshienGameDetailData : KoshienGameLargeData
    {
        /// <summary>
        /// lineType 1 colors the upper line as a win and 2 the lower one; any other value leaves
        /// both lines lose-colored.
        /// </summary>
        private static readonly int _upLine = 1;
        private static readonly int _downLine = 2;

        [JsonProperty("game_status")] public GameMinimumData.GameStatus gameStatus;
        [JsonProperty("runs")] public List<int> runs;
        [JsonProperty("line_type")] public int lineType;

        public virtual void Merge(KoshienGameLargeData data)
        {
            this.id = data.id;
            this.seasonId = data.seasonId;
            this.round = data.round;
            this.section = data.section;
            this.tournamentIndex = data.tournamentIndex;
            this.gameId = data.gameId;
            this.teamIds = data.teamIds;
        }

        /// <summary>
        /// Status values of 4 and above count as ended, which both shows the score and colors the
        /// middle line as a win.
        /// </summary>
        private bool IsEndGame()
        {
            return (int)gameStatus >= 4;
        }

        public GameTournamentItem.Param GetTournamentItemParam()
        {
            UnityEngine.Color winLine = ColorSelector.GetColorByName("img_koshien_tournament_line_win");
            UnityEngine.Color loseLine = ColorSelector.GetColorByName("img_koshien_tournament_line_lose");

            // runs[0] becomes this side's point and runs[1] the rival's, with 0 for any missing
            // entry, so runs [3] gives 3 and 0. The last argument is passed as null.
            var itemParam = new GameTournamentItem.Param(
                this,
                lineType == _upLine ? winLine : loseLine,                    // upLineColor
                lineType == _downLine ? winLine : loseLine,                  // downLineColor
                IsEndGame() ? winLine : loseLine,                            // middleLineColor
                runs.Count > 0 ? runs[0] : 0,                                // point
                runs.Count > 1 ? runs[1] : 0,                                // rivalPoint
                IsEndGame(),                                                 // isShowPoint
                null);

            return itemParam;
        }
    }
}
