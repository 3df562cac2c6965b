/*
 * Holds four integer drop odds and a helper that makes one random check against the shared
 * probability denominator.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorDropOddsData : AbstractEntity
    {
        [JsonProperty("item_drop_odds")]
        public int itemDropOdds;

        [JsonProperty("coin_drop_odds")]
        public int coinDropOdds;

        [JsonProperty("ability_drop_odds")]
        public int abilityDropOdds;

        [JsonProperty("ball_drop_odds")]
        public int ballDropOdds;

        #region メソッド

        /// <summary>
        /// Draws roll from 0 up to, but not including, the denominator and succeeds when roll &lt;
        /// odds, so the chance is odds over the denominator. Odds of 0 or less never succeed; odds
        /// at or above the denominator always do.
        /// </summary>
        public bool Lot(int odds)
        {
            System.Random random = new System.Random();
            int roll = random.Next(MasterDataManager.defaultProbabilityDenominator);
            return (roll < odds);
        }

        #endregion
    }
}
