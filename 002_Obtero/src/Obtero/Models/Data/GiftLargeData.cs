/*
 * Gift definition read from JSON with an int id, an explanation text and an optional expiry in
 * days. expireDays is nullable, so a missing value stays distinct from zero.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class GiftLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("id")]
        public virtual int id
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

        [JsonProperty("expire_days")] public int? expireDays;
        [JsonProperty("explanation")] public string explanation;

    }
}
