/*
 * Holds a player's link to a cutie from JSON, with audit times, the love gauge and its maximum,
 * and resolves the cutie master record on demand.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PlayerCutieLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity {
        [JsonProperty("id")]
        public virtual long id {
            get {
                return _id;
            }
            set
            {
                this._id = value;
            }
        }
        private long _id;

        [JsonProperty("created_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime createdAt {
            get {
                return _createdAt;
            }
            set
            {
                this._createdAt = value;
            }
        }
        private DateTime _createdAt;

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime updatedAt {
            get {
                return _updatedAt;
            }
            set
            {
                this._updatedAt = value;
            }
        }
        private DateTime _updatedAt;

        [JsonProperty("player_id")]
        public long playerId;

        [JsonProperty("cutie_id")]
        public int cutieId;

        /// <summary>
        /// loveGauge pairs with maxLoveGauge; neither is clamped here, so callers compare the two
        /// themselves.
        /// </summary>
        [JsonProperty("love_gauge")]
        public int loveGauge;

        [JsonProperty("max_love_gauge")]
        public int maxLoveGauge;

        public PlayerCutieLargeData()
        {
        }

        private CutieData _cutie;

        /// <summary>
        /// Looked up once through MasterDataManager.GetCutie by cutieId and cached; a null result
        /// is not cached, so the lookup repeats on the next read, and changing cutieId later does
        /// not refresh an already cached record.
        /// </summary>
        public CutieData cutie
        {
            get
            {
                if (this._cutie == null)
                {
                    this._cutie = MasterDataManager.GetCutie(this.cutieId);
                }
                return this._cutie;
            }
        }
    }
}
