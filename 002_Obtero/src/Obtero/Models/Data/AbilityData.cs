/*
 * Holds a player's seven ability values as JSON-mapped virtual properties over private fields. The
 * constructor takes all seven as optional arguments that default to zero and assigns them through
 * the properties. Because of that, a subclass overriding a setter also has its override run during
 * construction.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {
    [Serializable]
    public class AbilityData : AbstractEntity, AbilityEntity {
        // 能力値
        private int _power;
        private int _meet;
        private int _fielding;
        private int _run;
        private int _velocity;
        private int _control;
        private int _breakingBall;

        /// <summary>
        /// The parameter order differs from the field order, and every parameter is an int, so
        /// named arguments guard against swapping values.
        /// </summary>
        public AbilityData(
            int velocity = 0,
            int breakingBall = 0,
            int control = 0,
            int power = 0,
            int meet = 0,
            int run = 0,
            int fielding = 0
        ) {
            this.velocity = velocity;
            this.breakingBall = breakingBall;
            this.control = control;
            this.power = power;
            this.meet = meet;
            this.run = run;
            this.fielding = fielding;
        }

        [JsonProperty("power")]
        public virtual int power {
            get { return this._power; }
            set { this._power = value; }
        }

        [JsonProperty("meet")]
        public virtual int meet {
            get { return this._meet; }
            set { this._meet = value; }
        }

        [JsonProperty("fielding")]
        public virtual int fielding {
            get { return this._fielding; }
            set { this._fielding = value; }
        }

        [JsonProperty("run")]
        public virtual int run {
            get { return this._run; }
            set { this._run = value; }
        }

        [JsonProperty("velocity")]
        public virtual int velocity {
            get { return this._velocity; }
            set { this._velocity = value; }
        }

        [JsonProperty("control")]
        public virtual int control {
            get { return this._control; }
            set { this._control = value; }
        }

        /// <summary>
        /// The only key whose form differs from its property name: breaking_ball maps to
        /// breakingBall.
        /// </summary>
        [JsonProperty("breaking_ball")]
        public virtual int breakingBall {
            get { return this._breakingBall; }
            set { this._breakingBall = value; }
        }
    }
}
