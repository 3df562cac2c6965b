/*
 * Adds rank, position type and growth-lock league to the minimum player, and derives position,
 * next rank and ability limits from master data.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PlayerNormalData : PlayerMinimumData {
        [JsonProperty("rank")]
        public int rank;

        [JsonProperty("position_type")]
        public int positionType;

        [JsonProperty("growth_lock_league_id")]
        public int growthLockLeagueId;

        public PlayerNormalData()
        {
        }

        /// <summary>
        /// Copies all nine PlayerMinimumData fields onto this object; rank, positionType and
        /// growthLockLeagueId keep their current values.
        /// </summary>
        public virtual void Merge(PlayerMinimumData data)
        {
            this.id = data.id;
            this.weatherAttribute = data.weatherAttribute;
            this.userId = data.userId;
            this.avatarId = data.avatarId;
            this.syllable = data.syllable;
            this.name = data.name;
            this.maxStamina = data.maxStamina;
            this.stamina = data.stamina;
            this.maxScale = data.maxScale;
        }

        [JsonIgnore]
        public PositionData positionData
        {
            get
            {
                return MasterDataManager.GetPosition(this.positionType);
            }
        }

        /// <summary>
        /// An unchecked cast, so any int becomes an enum value even if no member is defined for it.
        /// </summary>
        [JsonIgnore]
        public Const.FieldingPositionType fieldingPositionType
        {
            get {
                return (Const.FieldingPositionType)positionType;
            }
        }

        /// <summary>
        /// Looks up the rank one above the current one for this avatar's growth type, for example
        /// rank 5 asks for rank 6; recomputed on every read.
        /// </summary>
        [JsonIgnore]
        public AvatarRankData nextRank
        {
            get
            {
                return MasterDataManager.GetRank(this.growthType, this.rank + 1);
            }
        }
        /// <summary>
        /// True when that lookup returns null, which is treated as having no higher rank.
        /// </summary>
        [JsonIgnore]
        public bool isMaxRank
        {
            get
            {
                return (this.nextRank == null);
            }
        }


        public int GetMaxTotalAbility()
        {
            return avatar.GetTotalMaxUpperAbility(positionData);
        }

        public int GetMaxTotalAbilityWithBonus()
        {
            return GetMaxTotalAbility() + MasterDataManager.abilityBonusPointLimit;
        }

        public bool IsLockGrowth()
        {
            return growthLockLeagueId != 0;
        }

        /// <summary>
        /// Returns null when growthLockLeagueId is 0, and only in that case skips the league
        /// lookup.
        /// </summary>
        public LeagueMinimumData GetGrowthLockLeague()
        {
            return IsLockGrowth() ? MasterDataManager.GetLeagueData(growthLockLeagueId) : null;
        }
    }

}
