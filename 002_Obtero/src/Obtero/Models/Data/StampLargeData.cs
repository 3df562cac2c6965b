/*
 * Describes a stamp with an id, a raw integer type and a validity term. start_at and end_at go
 * through DateTimeConverter when read from JSON. stampType views the stored type as the StampType
 * enum.
 */
#region

using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class StampLargeData : AbstractEntity, IdentifiableEntity, TermEntity
    {
        public enum StampType
        {
            All = 1,
            MyTeam,
        }

        private int _id;

        private DateTime _startAt;

        private DateTime _endAt;

        [JsonProperty("type")]
        public int type;

        public StampLargeData()
        {
        }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("start_at")]
        public virtual DateTime startAt
        {
            get { return this._startAt; }
            set { this._startAt = value; }
        }

        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("end_at")]
        public virtual DateTime endAt
        {
            get { return this._endAt; }
            set { this._endAt = value; }
        }

        /// <summary>
        /// The cast does no range check, so a type other than 1 or 2 yields an undefined StampType
        /// value instead of an error.
        /// </summary>
        public StampType stampType => (StampType)this.type;
    }
}
