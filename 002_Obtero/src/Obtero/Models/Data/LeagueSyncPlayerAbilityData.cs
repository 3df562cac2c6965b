/*
 * Carries one integer per ability for the seven abilities power, meet, fielding, run, velocity,
 * control and breaking ball, as returned for a player whose stats were adjusted to a league's
 * rules. Newtonsoft.Json fills each value from its snake_case key through a virtual property over
 * a private field, which satisfies AbilityEntity and lets code that works on that interface read
 * the values. Nothing here checks ranges, so negative or zero values pass through exactly as
 * received.
 */
using System;
using Beltelio;
using Obtero.Common;
using Obtero.Service;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>
    /// 8032 リーグのルールに合わせてステータスを調整した際の差分を取得する/FULL/SELECT ONLY
    /// 対応テーブル名:php_obtero.league_sync_player_ability_datas
    /// 対応Model名:Obtero.Models.LeagueSyncPlayerAbilityData</summary>
    [Serializable]
    public class LeagueSyncPlayerAbilityData : AbstractEntity
        , AbilityEntity
    {
        /// <summary>
        /// The seven backing fields are ints defaulting to 0, so an ability whose key is missing
        /// from the JSON reads as 0.
        /// </summary>
        private int _power;

        private int _meet;

        private int _fielding;

        private int _run;

        private int _velocity;

        private int _control;

        private int _breakingBall;

        /// <summary>
        /// パワー
        /// </summary>
        [JsonProperty("power")]
        public virtual int power
        {
            get { return _power; }
            set { _power = value; }
        }

        /// <summary>
        /// ミート
        /// </summary>
        [JsonProperty("meet")]
        public virtual int meet
        {
            get { return _meet; }
            set { _meet = value; }
        }

        /// <summary>
        /// 守備
        /// </summary>
        [JsonProperty("fielding")]
        public virtual int fielding
        {
            get { return _fielding; }
            set { _fielding = value; }
        }

        /// <summary>
        /// 走力
        /// </summary>
        [JsonProperty("run")]
        public virtual int run
        {
            get { return _run; }
            set { _run = value; }
        }

        /// <summary>
        /// 球速
        /// </summary>
        [JsonProperty("velocity")]
        public virtual int velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        /// <summary>
        /// コントロール
        /// </summary>
        [JsonProperty("control")]
        public virtual int control
        {
            get { return _control; }
            set { _control = value; }
        }

        /// <summary>
        /// 変化球
        /// </summary>
        [JsonProperty("breaking_ball")]
        public virtual int breakingBall
        {
            get { return _breakingBall; }
            set { _breakingBall = value; }
        }
    }
}
