/*
 * Holds a player's seven equipped ability values and, for each, a flag saying whether it is
 * capped, all read from JSON. Every member is a virtual property over its own private field with
 * no logic in the accessors, so reads and writes are direct. Stats and flags pair up by name:
 * power with isCappedPower, meet with isCappedMeet, and so on through breakingBall.
 */
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PlayerEquippedAbilityData : AbstractEntity, AbilityEntity, AbilityCappedStatusEntity {
        /// <summary>
        /// The seven stats, power through breakingBall, are plain ints taken as sent, with no range
        /// check or cap applied here; whether a stat reached its limit is known only from the
        /// matching flag.
        /// </summary>
        [JsonProperty("power")]
        public virtual int power {
            get {
                return _power;
            }
            set
            {
                this._power = value;
            }
        }
        private int _power;

        [JsonProperty("meet")]
        public virtual int meet {
            get {
                return _meet;
            }
            set
            {
                this._meet = value;
            }
        }
        private int _meet;

        [JsonProperty("fielding")]
        public virtual int fielding {
            get {
                return _fielding;
            }
            set
            {
                this._fielding = value;
            }
        }
        private int _fielding;

        [JsonProperty("run")]
        public virtual int run {
            get {
                return _run;
            }
            set
            {
                this._run = value;
            }
        }
        private int _run;

        [JsonProperty("velocity")]
        public virtual int velocity {
            get {
                return _velocity;
            }
            set
            {
                this._velocity = value;
            }
        }
        private int _velocity;

        [JsonProperty("control")]
        public virtual int control {
            get {
                return _control;
            }
            set
            {
                this._control = value;
            }
        }
        private int _control;

        /// <summary>
        /// Maps the snake_case key "breaking_ball"; renaming the property keeps the JSON binding
        /// because the key is fixed by the attribute.
        /// </summary>
        [JsonProperty("breaking_ball")]
        public virtual int breakingBall {
            get {
                return _breakingBall;
            }
            set
            {
                this._breakingBall = value;
            }
        }
        private int _breakingBall;


        /// <summary>
        /// Each capped flag is read through BoolConverter instead of Newtonsoft.Json's default bool
        /// handling, so the incoming value only needs a form that converter accepts; a missing key
        /// leaves the flag false.
        /// </summary>
        [JsonProperty("is_capped_power")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool isCappedPower {
            get {
                return _isCappedPower;
            }
            set
            {
                this._isCappedPower = value;
            }
        }
        private bool _isCappedPower;


        [JsonProperty("is_capped_meet")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool isCappedMeet {
            get {
                return _isCappedMeet;
            }
            set
            {
                this._isCappedMeet = value;
            }
        }
        private bool _isCappedMeet;


        [JsonProperty("is_capped_fielding")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool isCappedFielding {
            get {
                return _isCappedFielding;
            }
            set
            {
                this._isCappedFielding = value;
            }
        }
        private bool _isCappedFielding;


        [JsonProperty("is_capped_run")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool isCappedRun {
            get {
                return _isCappedRun;
            }
            set
            {
                this._isCappedRun = value;
            }
        }
        private bool _isCappedRun;


        [JsonProperty("is_capped_velocity")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool isCappedVelocity {
            get {
                return _isCappedVelocity;
            }
            set
            {
                this._isCappedVelocity = value;
            }
        }
        private bool _isCappedVelocity;


        [JsonProperty("is_capped_control")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool isCappedControl {
            get {
                return _isCappedControl;
            }
            set
            {
                this._isCappedControl = value;
            }
        }
        private bool _isCappedControl;


        /// <summary>
        /// Last of the seven flags; there is no combined member telling whether any stat is capped,
        /// so callers check each flag on its own.
        /// </summary>
        [JsonProperty("is_capped_breaking_ball")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool isCappedBreakingBall {
            get {
                return _isCappedBreakingBall;
            }
            set
            {
                this._isCappedBreakingBall = value;
            }
        }
        private bool _isCappedBreakingBall;

        /// <summary>
        /// Leaves every stat at 0 and every flag false until deserialization or a caller fills
        /// them.
        /// </summary>
        public PlayerEquippedAbilityData()
        {
        }
    }
}
