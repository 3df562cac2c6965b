/*
 * JSON-mapped avatar record holding name, type, explanation, appearance and handedness codes, rank
 * growth type, personality ids, a voice flag and a hard upper limit for each of seven abilities.
 * GetMaxUpperAbility maps an ability type to its limit field. GetTotalMaxUpperAbility sums those
 * limits over the ability types that a position lists for practice.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
    [Serializable]
    public class AvatarData : AbstractEntity,
        IdentifiableEntity {
        // アバターの性別
        public enum Gender {
            Male = 1,
            Female
        }

        private int _id;

        /// <summary>
        /// アバター名
        /// </summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>
        /// アバター種別
        /// </summary>
        [JsonProperty("type")]
        public int type;

        /// <summary>
        /// アバター解説
        /// </summary>
        [JsonProperty("explanation")]
        public string explanation;

        /// <summary>
        /// 性別
        /// </summary>
        [JsonProperty("gender")]
        public int gender;

        /// <summary>
        /// 肌色
        /// </summary>
        [JsonProperty("complexion")]
        public int complexion;

        /// <summary>
        /// 体型
        /// </summary>
        [JsonProperty("figure")]
        public int figure;

        /// <summary>
        /// 利き手
        /// </summary>
        [JsonProperty("handedness")]
        public int handedness;

        /// <summary>
        /// ランク成長タイプ
        /// </summary>
        [JsonProperty("avatar_rank_growth_type")]
        public int avatarRankGrowthType;

        /// <summary>
        /// 性格ID配列
        /// </summary>
        [JsonProperty("personality_ids")]
        public List<int> personalityIds;

        /// <summary>
        /// パワーの限界上限値
        /// </summary>
        [JsonProperty("hard_max_upper_power")]
        public int hardMaxUpperPower;

        /// <summary>
        /// ミートの限界上限値
        /// </summary>
        [JsonProperty("hard_max_upper_meet")]
        public int hardMaxUpperMeet;

        /// <summary>
        /// 守備の限界上限値
        /// </summary>
        [JsonProperty("hard_max_upper_fielding")]
        public int hardMaxUpperFielding;

        /// <summary>
        /// 走力の限界上限値
        /// </summary>
        [JsonProperty("hard_max_upper_run")]
        public int hardMaxUpperRun;

        /// <summary>
        /// 球速の限界上限値
        /// </summary>
        [JsonProperty("hard_max_upper_velocity")]
        public int hardMaxUpperVelocity;

        /// <summary>
        /// コントロールの限界上限値
        /// </summary>
        [JsonProperty("hard_max_upper_control")]
        public int hardMaxUpperControl;

        /// <summary>
        /// 変化球の限界上限値
        /// </summary>
        [JsonProperty("hard_max_upper_breaking_ball")]
        public int hardMaxUpperBreakingBall;

        /// <summary>
        /// ボイス有無
        /// </summary>
        [JsonProperty("has_voice")]
        [JsonConverter(typeof(BoolConverter))]
        public bool hasVoice;

        /// <summary>
        /// Parameterless constructor used when the serializer creates the object before filling its
        /// fields.
        /// </summary>
        public AvatarData() {
        }

        /// <summary>
        /// Adds the limit for each ability type in the position's practice list, so a type listed
        /// twice counts twice and an empty list gives 0. For example, Power at 80 and Meet at 70
        /// sum to 150. positionData must not be null.
        /// </summary>
        public int GetTotalMaxUpperAbility(PositionData positionData) {
            var result = 0;
            foreach (var abilityType in positionData.abilityTypesForPractice) {
                result += this.GetMaxUpperAbility(abilityType);
            }

            return result;
        }

        /// <summary>
        /// Any ability type without a case here yields 0 and so adds nothing to a total.
        /// </summary>
        public int GetMaxUpperAbility(Const.AbilityType abilityType) {
            switch (abilityType) {
                case Const.AbilityType.Fielding:
                    return this.hardMaxUpperFielding;
                case Const.AbilityType.Meet:
                    return this.hardMaxUpperMeet;
                case Const.AbilityType.Run:
                    return this.hardMaxUpperRun;
                case Const.AbilityType.Power:
                    return this.hardMaxUpperPower;
                case Const.AbilityType.Velocity:
                    return this.hardMaxUpperVelocity;
                case Const.AbilityType.Control:
                    return this.hardMaxUpperControl;
                case Const.AbilityType.BreakingBall:
                    return this.hardMaxUpperBreakingBall;
            }

            return 0;
        }

        [JsonProperty("id")]
        public virtual int id {
            get { return this._id; }
            set { this._id = value; }
        }
    }
}
