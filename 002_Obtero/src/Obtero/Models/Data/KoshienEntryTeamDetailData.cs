/*
 * Tournament entry team with its team name. Merge refreshes the base entry fields from a plain
 * entry and keeps teamName. GetTournamentItemParam turns the entry into bracket item parameters
 * with a win or lose line color and an alive flag.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Obtero.Models.Data
{
    [Serializable]
    public class KoshienEntryTeamDetailData : KoshienEntryTeamLargeData
    {
        [JsonProperty("team_name")] public string teamName;

        public virtual void Merge(KoshienEntryTeamLargeData data)
        {
            this.id = data.id;
            this.section = data.section;
            this.teamId = data.teamId;
            this.winCount = data.winCount;
            this.place = data.place;
            this.isAlive = data.isAlive;
            this.seasonId = data.seasonId;
        }

        public TeamTournamentItem.Param GetTournamentItemParam(KoshienData data, int entryTeamCount)
        {
            UnityEngine.Color winLine = ColorSelector.GetColorByName("img_koshien_tournament_line_win");
            UnityEngine.Color loseLine = ColorSelector.GetColorByName("img_koshien_tournament_line_lose");

            bool winTheLine = false;
            // Bigger brackets need fewer wins for the win color: above the round-6 entry count one
            // win is enough, above the round-5 count two, otherwise three. E.g. winCount 2 draws
            // the win line in the first two cases and the lose line in the third.
            if (entryTeamCount > Const.koshienRound6EntryNum) {
                winTheLine = winCount > 0;

            } else if (entryTeamCount > Const.koshienRound5EntryNum) {
                winTheLine = winCount > 1;

            } else {
                winTheLine = winCount > 2;
            }

            // The section checked is that of the KoshienData argument; outside section 0, reaching
            // blockTournamentTopWinCount also counts as alive.
            bool isAliveResult = data.section == 0 ?
                isAlive : winCount >= KoshienData.blockTournamentTopWinCount || isAlive;

            var itemParam = new TeamTournamentItem.Param(
                winTheLine ? winLine : loseLine,
                teamId, teamName, isAliveResult);

            return itemParam;
        }
    }
}
