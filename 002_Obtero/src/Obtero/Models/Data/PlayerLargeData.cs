/*
 * The fullest player record: it adds audit times, an equipped item, enabled skills, upper ability
 * limits, per-ability growth gauges with their scales, current abilities, league-sync data and
 * skills to a normal player. Two switch methods map a Const.AbilityType to the matching gauge or
 * scale field, and GetAbilityGaugePercent combines them into a fraction. Skill lookups scan
 * playerSkills linearly, and Merge refreshes the inherited fields from a lighter PlayerNormalData
 * without touching the rest.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PlayerLargeData : PlayerNormalData, DateModifiedAuditEntity, EquippedPlayerEntity, EnabledSkillPlayerEntity, PlayerUpperAbilityEntity, AbilityEntity, LeagueSyncPlayerEntity {
        [JsonProperty("created_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime createdAt {
            get {
                return _createdAt;
            }
            set
            {
                this._createdAt = value;
            }
        }
        private DateTime _createdAt;

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime updatedAt {
            get {
                return _updatedAt;
            }
            set
            {
                this._updatedAt = value;
            }
        }
        private DateTime _updatedAt;

        /// <summary>
        /// Still mapped, and nullable so a missing time stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        [Obsolete]
        [JsonProperty("name_change_suspended_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? nameChangeSuspendedAt;

        [JsonProperty("equipped_item")]
        public virtual EquippedItemData equippedItem
        {
            get
            {
                return _equippedItem;
            }
            set
            {
                this._equippedItem = value;
            }
        }
        private EquippedItemData _equippedItem;


        /// <summary>
        /// Holds skill ids as plain ints; null when the key is absent, and no order or uniqueness
        /// is enforced here.
        /// </summary>
        [JsonProperty("enabled_skill")]
        public virtual List<int> enabledSkill
        {
            get
            {
                return _enabledSkill;
            }
            set
            {
                this._enabledSkill = value;
            }
        }
        private List<int> _enabledSkill;

        /// <summary>
        /// The seven upper values, power through breaking ball, are kept apart from the current
        /// values further down, so a current value and its upper limit are two separate fields with
        /// no link enforced in this class.
        /// </summary>
        [JsonProperty("upper_power")]
        public virtual int upperPower
        {
            get
            {
                return _upperPower;
            }
            set
            {
                this._upperPower = value;
            }
        }
        private int _upperPower;

        [JsonProperty("upper_meet")]
        public virtual int upperMeet
        {
            get
            {
                return _upperMeet;
            }
            set
            {
                this._upperMeet = value;
            }
        }
        private int _upperMeet;

        [JsonProperty("upper_fielding")]
        public virtual int upperFielding
        {
            get
            {
                return _upperFielding;
            }
            set
            {
                this._upperFielding = value;
            }
        }
        private int _upperFielding;

        [JsonProperty("upper_run")]
        public virtual int upperRun
        {
            get
            {
                return _upperRun;
            }
            set
            {
                this._upperRun = value;
            }
        }
        private int _upperRun;

        [JsonProperty("upper_velocity")]
        public virtual int upperVelocity
        {
            get
            {
                return _upperVelocity;
            }
            set
            {
                this._upperVelocity = value;
            }
        }
        private int _upperVelocity;

        [JsonProperty("upper_control")]
        public virtual int upperControl
        {
            get
            {
                return _upperControl;
            }
            set
            {
                this._upperControl = value;
            }
        }
        private int _upperControl;

        [JsonProperty("upper_breaking_ball")]
        public virtual int upperBreakingBall
        {
            get
            {
                return _upperBreakingBall;
            }
            set
            {
                this._upperBreakingBall = value;
            }
        }
        private int _upperBreakingBall;


        /// <summary>
        /// Raw gauge counters for each ability; GetAbilityGauge picks one by type and
        /// GetAbilityGaugePercent reduces it modulo the matching max scale below, so a counter may
        /// exceed its scale.
        /// </summary>
        [JsonProperty("power_gauge")]
        public int powerGauge;

        [JsonProperty("meet_gauge")]
        public int meetGauge;

        [JsonProperty("fielding_gauge")]
        public int fieldingGauge;

        [JsonProperty("run_gauge")]
        public int runGauge;

        [JsonProperty("velocity_gauge")]
        public int velocityGauge;

        [JsonProperty("control_gauge")]
        public int controlGauge;

        [JsonProperty("breaking_ball_gauge")]
        public int breakingBallGauge;


        /// <summary>
        /// Per-ability divisor for the gauge; a value of 0 makes GetAbilityGaugePercent return 0
        /// instead of dividing.
        /// </summary>
        [JsonProperty("power_gauge_max_scale")]
        public int powerGaugeMaxScale;

        [JsonProperty("meet_gauge_max_scale")]
        public int meetGaugeMaxScale;

        [JsonProperty("fielding_gauge_max_scale")]
        public int fieldingGaugeMaxScale;

        [JsonProperty("run_gauge_max_scale")]
        public int runGaugeMaxScale;

        [JsonProperty("velocity_gauge_max_scale")]
        public int velocityGaugeMaxScale;

        [JsonProperty("control_gauge_max_scale")]
        public int controlGaugeMaxScale;

        [JsonProperty("breaking_ball_gauge_max_scale")]
        public int breakingBallGaugeMaxScale;


        /// <summary>
        /// Current ability values, each a virtual property over a private field, read from the same
        /// keys as the equipped-ability record.
        /// </summary>
        [JsonProperty("power")]
        public virtual int power
        {
            get
            {
                return _power;
            }
            set
            {
                this._power = value;
            }
        }
        private int _power;

        [JsonProperty("meet")]
        public virtual int meet
        {
            get
            {
                return _meet;
            }
            set
            {
                this._meet = value;
            }
        }
        private int _meet;

        [JsonProperty("fielding")]
        public virtual int fielding
        {
            get
            {
                return _fielding;
            }
            set
            {
                this._fielding = value;
            }
        }
        private int _fielding;

        [JsonProperty("run")]
        public virtual int run
        {
            get
            {
                return _run;
            }
            set
            {
                this._run = value;
            }
        }
        private int _run;

        [JsonProperty("velocity")]
        public virtual int velocity
        {
            get
            {
                return _velocity;
            }
            set
            {
                this._velocity = value;
            }
        }
        private int _velocity;

        [JsonProperty("control")]
        public virtual int control
        {
            get
            {
                return _control;
            }
            set
            {
                this._control = value;
            }
        }
        private int _control;

        [JsonProperty("breaking_ball")]
        public virtual int breakingBall
        {
            get
            {
                return _breakingBall;
            }
            set
            {
                this._breakingBall = value;
            }
        }
        private int _breakingBall;

        /// <summary>
        /// Stays 0 when the key is absent; leagueSyncPlayerAbility below stays null in that case.
        /// </summary>
        [JsonProperty("synced_league_id")]
        public virtual int syncedLeagueId
        {
            get
            {
                return _syncedLeagueId;
            }
            set
            {
                this._syncedLeagueId = value;
            }
        }
        private int _syncedLeagueId;

        [JsonProperty("league_sync_player_ability")]
        public virtual LeagueSyncPlayerAbilityData leagueSyncPlayerAbility
        {
            get
            {
                return _leagueSyncPlayerAbility;
            }
            set
            {
                this._leagueSyncPlayerAbility = value;
            }
        }
        private LeagueSyncPlayerAbilityData _leagueSyncPlayerAbility;

        /// <summary>
        /// Must be non-null before GetPlayerSkill or GetPlayerSkillBySeries is called, because both
        /// iterate it with foreach.
        /// </summary>
        [JsonProperty("player_skills")]
        public List<PlayerSkillData> playerSkills;

        public PlayerLargeData()
        {
        }

        /// <summary>
        /// Copies the twelve PlayerNormalData fields, overwriting identity, stamina, rank, position
        /// and growth lock, and leaves audit times, abilities, gauges, skills and league-sync data
        /// as they were. It overloads rather than overrides the base Merge(PlayerMinimumData)
        /// because the parameter type differs, so which one runs depends on the argument's static
        /// type.
        /// </summary>
        public virtual void Merge(PlayerNormalData data)
        {
            this.id = data.id;
            // Written through the raw weatherAttribute property, so the value is copied unchanged,
            // without the adjustment playerWeatherAttribute applies.
            this.weatherAttribute = data.weatherAttribute;
            this.userId = data.userId;
            this.avatarId = data.avatarId;
            this.syllable = data.syllable;
            this.name = data.name;
            this.maxStamina = data.maxStamina;
            this.stamina = data.stamina;
            this.maxScale = data.maxScale;
            this.rank = data.rank;
            this.positionType = data.positionType;
            this.growthLockLeagueId = data.growthLockLeagueId;
        }

        /// <summary>
        /// Maps each of the seven ability types to its gauge field; any other value falls out of
        /// the switch and yields 0.
        /// </summary>
        public int GetAbilityGauge(Const.AbilityType abilityType)
        {
            switch (abilityType)
            {
                case Const.AbilityType.Fielding:
                    return fieldingGauge;
                case Const.AbilityType.Meet:
                    return meetGauge;
                case Const.AbilityType.Run:
                    return runGauge;
                case Const.AbilityType.Power:
                    return powerGauge;
                case Const.AbilityType.Velocity:
                    return velocityGauge;
                case Const.AbilityType.Control:
                    return controlGauge;
                case Const.AbilityType.BreakingBall:
                    return breakingBallGauge;
            }
            return 0;
        }

        /// <summary>
        /// Returns how far the gauge has filled its current cycle, from 0 up to just below 1 for a
        /// non-negative gauge. Example: gauge 250 with max scale 100 gives 250 % 100 = 50, then 50
        /// / 100 = 0.5; a gauge of exactly 200 gives 0.
        /// </summary>
        public float GetAbilityGaugePercent(Const.AbilityType abilityType)
        {
            var gauge = GetAbilityGauge(abilityType);
            var maxScale = GetAbilityGaugeMaxScale(abilityType);

            // Integer modulo by zero throws, so a zero scale, which includes any unlisted ability
            // type, returns 0 before reaching it.
            if (maxScale == 0)
            {
                return 0;
            }

            // Drops whole filled cycles so only the remainder counts; the remainder stays negative
            // if the gauge is negative.
            gauge = gauge % maxScale;

            // The cast to float before dividing avoids integer division, which would truncate
            // every partial value to 0.
            return (float)gauge / maxScale;
        }


        /// <summary>
        /// Same seven-way mapping as GetAbilityGauge, but to the max-scale fields; an unlisted type
        /// returns 0.
        /// </summary>
        public int GetAbilityGaugeMaxScale(Const.AbilityType abilityType)
        {
            switch (abilityType)
            {
                case Const.AbilityType.Fielding:
                    return fieldingGaugeMaxScale;
                case Const.AbilityType.Meet:
                    return meetGaugeMaxScale;
                case Const.AbilityType.Run:
                    return runGaugeMaxScale;
                case Const.AbilityType.Power:
                    return powerGaugeMaxScale;
                case Const.AbilityType.Velocity:
                    return velocityGaugeMaxScale;
                case Const.AbilityType.Control:
                    return controlGaugeMaxScale;
                case Const.AbilityType.BreakingBall:
                    return breakingBallGaugeMaxScale;
            }
            return 0;
        }

        /// <summary>
        /// Hands the current stamina to SpriteNameUtil and returns its icon number unchanged.
        /// </summary>
        public int GetStaminaIconNumber()
        {
            return SpriteNameUtil.GetStaminaIconNumber(this.stamina);
        }

        /// <summary>
        /// Linear scan returning the first skill whose skillId matches, or null when none does;
        /// with duplicate ids the earlier list entry wins.
        /// </summary>
        public PlayerSkillData GetPlayerSkill(long skillId)
        {
            foreach(PlayerSkillData data in playerSkills){
                if (data.skillId == skillId)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Same scan keyed on skillBookSeriesId; if several skills share a series, only the first
        /// in list order is returned.
        /// </summary>
        public PlayerSkillData GetPlayerSkillBySeries(long skillBookSeriesId)
        {
            foreach (PlayerSkillData data in playerSkills)
            {
                if (data.skillBookSeriesId == skillBookSeriesId)
                {
                    return data;
                }
            }
            return null;
        }
    }

}
