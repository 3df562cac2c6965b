/*
 * Pairs a phase number with a term number. The term number sits behind a virtual property to
 * satisfy EventTermNumberEntity.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベント日間進行マスタ構成部グループ</summary>
    [Serializable]
    public class EventDailyGroupPhaseMinimumData : AbstractEntity, EventTermNumberEntity
    {
        /// <summary>
        /// Backing store for termNumber. It is 0 until set.
        /// </summary>
        private int _termNumber;
        /// <summary>進行番号</summary>
        [JsonProperty("phase")]
        public int phase;

        /// <summary>公開期間番号</summary>
        [JsonProperty("term_number")]
        public virtual int termNumber {
            get { return _termNumber; }
            set { _termNumber = value; }
        }
    }
}
