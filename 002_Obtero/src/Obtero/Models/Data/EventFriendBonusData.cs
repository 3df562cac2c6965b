/*
 * Maps a friend bonus rule of an event: a condition kind, a friend count and a bonus, with a long
 * id for IdentifiableLongEntity.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベントフレンドボーナスマスタ</summary>
    [Serializable]
    public class EventFriendBonusData : AbstractEntity, IdentifiableLongEntity
    {
        /// <summary>
        /// Declared long rather than int because this row implements IdentifiableLongEntity.
        /// </summary>
        private long _id;
        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>条件種別</summary>
        [JsonProperty("condition_type")]
        public ConditionType conditionType;

        /// <summary>フレンド数</summary>
        [JsonProperty("friend_num")]
        public int friendNum;

        /// <summary>ボーナス倍率（%にしてある）</summary>
        [JsonProperty("bonus")]
        public int bonus;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual long id {
            get { return _id; }
            set { _id = value; }
        }
#region enum

/// <summary>
///     条件種別
///     Via EventFriendBonusData.conditionType
/// </summary>
public enum ConditionType {
    /// <summary>
    /// None is 0, so a row whose JSON lacks condition_type keeps the default value and reads as
    /// None.
    /// </summary>
    None    = 0,
    Normal  = 1,
    Boss    = 2,

}
#endregion
    }
}
