/*
 * Pairs the user record with the user's cutie growth item progress record, under the keys user and
 * user_cutie_growth_item_progress.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {
    [Serializable]
    public class AfterReceivingRewardUserData : AbstractEntity {
        [JsonProperty("user")]
        public UserLargeData user;

        [JsonProperty("user_cutie_growth_item_progress")]
        public UserCutieGrowthItemProgressData userCutieGrowthItemProgress;

        public AfterReceivingRewardUserData() {
        }
    }
}
