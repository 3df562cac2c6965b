/*
 * JSON-mapped record, keyed by id, that ties a season, a league and an interleague block rank to a
 * count in num. Only id is a virtual property over a private field; the other values are public
 * fields.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
    [Serializable]
    public class AdditionalKoshienSpotData : AbstractEntity,
        IdentifiableEntity {
        private System.Int32 _id;

        [JsonProperty("season_id")]
        public System.Int32 seasonId;

        [JsonProperty("league_id")]
        public System.Int32 leagueId;

        [JsonProperty("interleague_block_rank")]
        public System.Int32 interleagueBlockRank;

        [JsonProperty("num")]
        public System.Int32 num;

        public AdditionalKoshienSpotData() {
        }

        [JsonProperty("id")]
        public virtual System.Int32 id {
            get { return this._id; }
            set { this._id = value; }
        }
    }
}
