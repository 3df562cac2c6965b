/*
 * Records a batting-order wish: a wished position, a batting number where 0 means no wish, and a
 * bench wish status.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class OrderWishData : AbstractEntity, OrderWishEntity {
        public const int NO_WISH_BATTING_NUMBER = 0;

        [JsonProperty("position")]
        public virtual Const.WishPosition position
        {
            get
            {
                return _position;
            }
            set
            {
                this._position = value;
            }
        }
        private Const.WishPosition _position;


        [JsonProperty("batting_number")]
        public virtual int battingNumber
        {
            get
            {
                return _battingNumber;
            }
            set
            {
                this._battingNumber = value;
            }
        }
        private int _battingNumber;

        [JsonProperty("bench_wish_status")]
        public int benchWishStatus;

        public OrderWishData()
        {
        }

        /// <summary>
        /// Null data clears the wish: for example a condition with battingNumber 4 sets 4, while
        /// null sets NO_WISH_BATTING_NUMBER (0), after which IsNoWishBattingNumber returns true.
        /// </summary>
        public void SetBattingNumber(BattingNumberConditionData data)
        {
            this.battingNumber = data != null ? data.battingNumber : NO_WISH_BATTING_NUMBER;
        }

        public bool IsNoWishBattingNumber()
        {
            return this.battingNumber == NO_WISH_BATTING_NUMBER;
        }

        /// <summary>
        /// True only when the raw status equals 1; any other value, including the default 0, reads
        /// as no bench wish.
        /// </summary>
        public bool IsWishBench()
        {
            return this.benchWishStatus == 1;
        }
    }
}
