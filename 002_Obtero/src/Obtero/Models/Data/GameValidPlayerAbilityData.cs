/*
 * Holds seven ability values of a player in a game as plain integers read from JSON: power, meet,
 * fielding, run, velocity, control and breaking ball. Each is a virtual property over a private
 * field with no range checks, so any integer in the input, including zero or a negative number, is
 * stored unchanged. Subclasses can override each property separately.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class GameValidPlayerAbilityData : AbstractEntity, AbilityEntity
    {
        /// <summary>
        /// A missing key leaves the backing field at 0, since JSON.NET assigns only the members
        /// present in the input.
        /// </summary>
        private int _power;

        [JsonProperty("power")]
        public virtual int power
        {
            get
            {
                return this._power;
            }
            set
            {
                this._power = value;
            }
        }

        private int _meet;

        [JsonProperty("meet")]
        public virtual int meet
        {
            get
            {
                return this._meet;
            }
            set
            {
                this._meet = value;
            }
        }

        private int _fielding;

        [JsonProperty("fielding")]
        public virtual int fielding
        {
            get
            {
                return this._fielding;
            }
            set
            {
                this._fielding = value;
            }
        }

        private int _run;

        [JsonProperty("run")]
        public virtual int run
        {
            get
            {
                return this._run;
            }
            set
            {
                this._run = value;
            }
        }

        private int _velocity;

        [JsonProperty("velocity")]
        public virtual int velocity
        {
            get
            {
                return this._velocity;
            }
            set
            {
                this._velocity = value;
            }
        }

        private int _control;

        [JsonProperty("control")]
        public virtual int control
        {
            get
            {
                return this._control;
            }
            set
            {
                this._control = value;
            }
        }

        /// <summary>
        /// Unlike the one-word keys above, this key is breaking_ball with an underscore.
        /// </summary>
        private int _breakingBall;

        [JsonProperty("breaking_ball")]
        public virtual int breakingBall
        {
            get
            {
                return this._breakingBall;
            }
            set
            {
                this._breakingBall = value;
            }
        }
    }
}
