/*
 * JSON-mapped square attributes naming an ability type and a list of gauge values. Merge copies
 * only the stories field from another SquareAttrsBase and leaves abilityType and abilityGauges
 * untouched.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data {
    [Serializable]
    public class AbilityGaugeSquareAttrsData : SquareAttrsBase {
        // 能力ゲージの種類
        [JsonProperty("ability_type")]
        public Const.AbilityType abilityType;

        // 能力ゲージ
        [JsonProperty("ability_gauges")]
        public List<int> abilityGauges;

        public AbilityGaugeSquareAttrsData() {
        }

        public virtual void Merge(SquareAttrsBase data) {
            this.stories = data.stories;
        }
    }
}
