/*
 * Maps a daily ranking award section row, adding a ranking type and a rank to the shared section
 * fields.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベント日間ランキング報酬受取セクションマスタ</summary>
    [Serializable]
    public class EventDailyRankingAwardSectionLargeData : EventSectionBase
    {
        /// <summary>ランキング種別</summary>
        [JsonProperty("target_type")]
        public Const.EventTargetType targetType;

        /// <summary>達成番号</summary>
        [JsonProperty("rank")]
        public int rank;
#region extend

/// <summary>
/// Copies only id and eventId from another section. targetType and rank stay as they were.
/// </summary>
public virtual void Merge(EventSectionBase data)
{
    id = data.id;
    eventId = data.eventId;
}
#endregion
    }
}
