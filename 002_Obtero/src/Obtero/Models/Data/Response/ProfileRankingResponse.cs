/*
 * Paged ranking reply holding the player's season ranking, a list of ranking rows, an optional
 * revision id and created and updated times. createdAt, updatedAt and pager are virtual properties
 * over private fields, so the JSON goes through the properties and a subclass can override them.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfileRankingResponse : AbstractEntity, DateModifiedAuditEntity, WithPageEntity {
        [JsonProperty("season_player_ranking")]
        public SeasonPlayerRankingLargeData seasonPlayerRanking;

        [JsonProperty("player_rankings")]
        public List<SeasonPlayerRankingDetailData> playerRankings;

        /// <summary>
        /// Nullable, so an absent revision id stays null instead of 0.
        /// </summary>
        [JsonProperty("season_ranking_revision_id")]
        public int? seasonRankingRevisionId;

        /// <summary>
        /// Backing store only; the attributes sit on createdAt, and _updatedAt and _pager follow
        /// the same pattern.
        /// </summary>
        private DateTime _createdAt;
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

        private PagerData _pager;
        [JsonProperty("pager")]
        public virtual PagerData pager {
            get { return _pager; }
            set { _pager = value; }
        }
    }
}
