/*
 * Pairs the login bonus product just earned with the next one, plus the cumulative login day count
 * tied to that next bonus, all read from JSON.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CumulativeLoginBonusProductLargeData : AbstractEntity
    {
        [JsonProperty("next_cumulative_login_bonus_days_count")]
        public int nextCumulativeLoginBonusDaysCount;
        [JsonProperty("cumulative_login_bonus")]
        public CumulativeLoginBonusProductBase cumulativeLoginBonus;
        [JsonProperty("next_cumulative_login_bonus")]
        public CumulativeLoginBonusProductBase nextCumulativeLoginBonus;
    }
}
