/*
 * Raid detail reply that adds bonus damage, an optional adjust percentage, team cheers and an
 * amulet value to the shared raid fields.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeRaidDetailResponse : PracticeRaidUserResponseBase {
        [JsonProperty("bonus_damage")]
        public int bonusDamage;

        /// <summary>
        /// Private store for the virtual adjustPercentage; Json.NET maps the property, not this
        /// field.
        /// </summary>
        private int? _adjustPercentage;
        /// <summary>
        /// Nullable, so a reply without the key gives null, which is distinct from 0 percent.
        /// </summary>
        [JsonProperty("adjust_percentage")]
        public virtual int? adjustPercentage {
            get { return _adjustPercentage; }
            set { _adjustPercentage = value; }
        }

        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;

        /// <summary>
        /// Held as an int with no BoolConverter, so the raw number from the JSON is kept, unlike
        /// the bool in PracticeDerbyDetailResponse.
        /// </summary>
        [JsonProperty("is_use_amulet")]
        public int isUseAmulet;

        /// <summary>
        /// Same copy as PracticeRaidAttackResponse.Merge; the fields declared in this class are
        /// left as they are.
        /// </summary>
        public virtual void Merge(PracticeRaidUserResponseBase data)
        {
            this.userRaid = data.userRaid;
            this.userEventPoints = data.userEventPoints;
            this.story = data.story;
            this.eventUserRanking = data.eventUserRanking;
        }
    }
}
