/*
 * Paged list of a player's trophies: the trophies arrive in one list, and paging details arrive in
 * a PagerData object exposed through a virtual property.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PlayerTrophyListResponse : AbstractEntity, WithPageEntity {
        [JsonProperty("player_trophies")]
        public List<PlayerTrophyLargeData> playerTrophies;

        private PagerData _pager;
        /// <summary>
        /// The JsonProperty sits on the property, so Json.NET reads and writes through it, and an
        /// override in a subclass changes that path; _pager is only its store.
        /// </summary>
        [JsonProperty("pager")]
        public virtual PagerData pager {
            get { return _pager; }
            set { _pager = value; }
        }
    }
}
