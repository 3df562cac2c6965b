/*
 * Practice detail reply with the user's facilities and pair training players; both lists are null
 * when their keys are missing.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeDetailResponse : AbstractEntity {
        [JsonProperty("user_facilities")]
        public List<UserFacilityLargeData> userFacilities;

        [JsonProperty("pair_training_players")]
        public List<PairTrainingPlayerData> pairTrainingPlayers;
    }
}
