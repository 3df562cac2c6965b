/*
 * Master-data row for one term of an event: a numbered span from startAt to endAt, tagged Open,
 * Epilogue or End. Both date fields are read from JSON through DateTimeConverter rather than the
 * default date handling. The id and dates sit behind virtual properties backed by private fields,
 * which lets the type satisfy TermEntity alongside IdentifiableEntity.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
    /// <summary>イベント公開期間マスタ</summary>
    [Serializable]
    public class EventTermLargeData : AbstractEntity, IdentifiableEntity, TermEntity
    {
        /// <summary>期間の種類</summary>
        public enum TermType
        {
            /// <summary>
            /// Values start at 1, so a 0 or an unknown term_type number from JSON produces a
            /// TermType with no named member.
            /// </summary>
            Open = 1,
            Epilogue = 2,
            End = 3,
        }

        private int _id;
        private DateTime _startAt;
        private DateTime _endAt;

        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>公開期間番号</summary>
        [JsonProperty("term_number")]
        public int termNumber;

        /// <summary>期間の種類</summary>
        [JsonProperty("term_type")]
        public TermType termType;

        /// <summary>名前</summary>
        [JsonProperty("name")]
        public string name;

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
