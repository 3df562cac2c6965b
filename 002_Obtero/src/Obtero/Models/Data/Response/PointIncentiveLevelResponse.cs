/*
 * Reply model wrapping a single user event point record that carries its incentive level.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PointIncentiveLevelResponse : AbstractEntity {
        [JsonProperty("user_event_point_with_incentive_level")]
        public UserEventPointWithIncentiveLevelData userEventPointWithIncentiveLevel;
    }
}
