/*
 * Base tournament entry of one team in one season: long id, section, team id, win count, place and
 * an alive flag. isAlive goes through the project's BoolConverter, and the detail and history
 * subclasses copy these same seven fields in their Merge methods.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class KoshienEntryTeamLargeData : AbstractEntity, IdentifiableLongEntity
    {
        private long _id;

        [JsonProperty("id")]
        public virtual long id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [JsonProperty("section")] public int section;
        [JsonProperty("team_id")] public int teamId;
        [JsonProperty("win_count")] public int winCount;
        [JsonProperty("place")] public int place;
        [JsonProperty("is_alive")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
        public bool isAlive;
        [JsonProperty("season_id")] public int seasonId;

    }
}
