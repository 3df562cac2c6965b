/*
 * One timeline record of a game read from JSON: phase, sequence number, action kind, optional
 * action, sender, target and face, message and team, plus audit timestamps and a weather
 * attribute. Raw integers are stored as received, and the helper members turn them into enums or
 * plain values when read, substituting defaults where an optional field is null.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class GameTimelineLargeData : AbstractEntity, DateModifiedAuditEntity, WeatherAttributeEntity
    {
        [JsonProperty("game_phase")] public int gamePhase;
        [JsonProperty("seq_number")] public int seqNumber;
        [JsonProperty("action_type")] public int actionType;
        [JsonProperty("action_id")] public int? actionId;
        [JsonProperty("sender_id")] public long? senderId;
        [JsonProperty("target_id")] public long? targetId;
        [JsonProperty("message")] public string message;
        [JsonProperty("team_id")] public int teamId;
        [JsonProperty("face_type")] public int? faceType;

        private DateTime _createdAt;

        /// <summary>
        /// Both timestamps go through the project's DateTimeConverter rather than the default date
        /// parsing; updatedAt below uses the same converter.
        /// </summary>
        [JsonProperty("created_at")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        public virtual DateTime createdAt
        {
            get
            {
                return this._createdAt;
            }
            set
            {
                this._createdAt = value;
            }
        }

        private DateTime _updatedAt;

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        public virtual DateTime updatedAt
        {
            get
            {
                return this._updatedAt;
            }
            set
            {
                this._updatedAt = value;
            }
        }

        private Const.WeatherAttribute _weatherAttribute;

        [JsonProperty("weather_attribute")]
        public virtual Const.WeatherAttribute weatherAttribute
        {
            get
            {
                return this._weatherAttribute;
            }
            set
            {
                this._weatherAttribute = value;
            }
        }

        /// <summary>
        /// JsonIgnore keeps this derived view out of serialization. The cast does not check the
        /// number, so an actionType with no matching member yields an unnamed enum value.
        /// </summary>
        [JsonIgnore]
        public Const.GameActionType gameActionType
        {
            get
            {
                return (Const.GameActionType)actionType;
            }
        }

        /// <summary>
        /// A missing or null face_type falls back to 1, so a record without a face still maps to a
        /// Face value.
        /// </summary>
        public BaseAvatarAnimation.Face GetFaceType()
        {
            return (BaseAvatarAnimation.Face)(faceType.HasValue ? faceType.Value : 1);
        }

        /// <summary>
        /// A null senderId gives 0, so a record with no sender returns 0 instead of throwing.
        /// </summary>
        public Int64 GetSenderId()
        {
            return senderId ?? (int)0;
        }

    }
}
