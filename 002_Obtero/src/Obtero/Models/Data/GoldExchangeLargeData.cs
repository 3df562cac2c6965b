/*
 * One gold exchange entry read from JSON: an int id with a gold amount, a coin amount and a
 * separate bonus coin amount. All three amounts are plain integers stored as received.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class GoldExchangeLargeData : AbstractEntity, IdentifiableEntity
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

        [JsonProperty("gold")] public int gold;
        [JsonProperty("coin")] public int coin;
        [JsonProperty("bonus_coin")] public int bonusCoin;

    }
}
