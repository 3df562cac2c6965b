/*
 * Paged team ranking reply: block details, the team's season ranking, ranking rows, an optional
 * revision id and timestamps. It mirrors ProfileRankingResponse, with team types in place of
 * player types and the same virtual properties over private fields for the pager and timestamps.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfileTeamRankingResponse : AbstractEntity, WithPageEntity, DateModifiedAuditEntity {
        /// <summary>
        /// Json.NET maps the pager property, not this field, so an override of pager changes what
        /// is read.
        /// </summary>
        private PagerData _pager;
        [JsonProperty("pager")]
        public virtual PagerData pager {
            get { return _pager; }
            set { _pager = value; }
        }

        [JsonProperty("block")]
        public BlockDetailData block;

        [JsonProperty("season_team_ranking")]
        public TeamRankingNormalData seasonTeamRanking;

        [JsonProperty("team_rankings")]
        public List<TeamRankingData> teamRankings;

        /// <summary>
        /// Nullable, so a missing value means null rather than revision 0.
        /// </summary>
        [JsonProperty("season_ranking_revision_id")]
        public int? seasonRankingRevisionId;

        private DateTime _createdAt;
        /// <summary>
        /// Both timestamps pass through DateTimeConverter, and absent keys leave DateTime.MinValue.
        /// </summary>
        [JsonProperty("created_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime createdAt {
            get { return _createdAt; }
            set { _createdAt = value; }
        }

        private DateTime _updatedAt;
        [JsonProperty("updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime updatedAt {
            get { return _updatedAt; }
            set { _updatedAt = value; }
        }
    }
}
