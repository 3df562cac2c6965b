/*
 * Maps one daily phase of an event: its event id, its phase and term numbers, and its start and
 * end times, which DateTimeConverter parses from JSON. id, startAt and endAt are virtual
 * properties over private fields, so the row satisfies IdentifiableEntity and TermEntity.
 * EventLargeData filters these rows by comparing startAt with the current time.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
    /// <summary>イベント日間進行マスタ</summary>
    [Serializable]
    public class EventDailyPhaseLargeData : AbstractEntity, IdentifiableEntity, TermEntity
    {
        /// <summary>
        /// Backing stores for the interface-facing properties. The DateTime fields hold
        /// default(DateTime) until they are assigned.
        /// </summary>
        private int _id;
        private DateTime _startAt;
        private DateTime _endAt;
        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>進行番号</summary>
        [JsonProperty("phase")]
        public int phase;

        /// <summary>公開期間番号</summary>
        [JsonProperty("term_number")]
        public int termNumber;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>開始日時</summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("start_at")]
        public virtual DateTime startAt {
            get { return _startAt; }
            set { _startAt = value; }
        }

        /// <summary>終了日時</summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("end_at")]
        public virtual DateTime endAt {
            get { return _endAt; }
            set { _endAt = value; }
        }
    }
}
