/*
 * Maps a ranking award section row, adding a raid kind, a term number and a rank to the shared
 * section fields.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベントランキング報酬受取セクションマスタ</summary>
    [Serializable]
    public class EventRankingAwardSectionLargeData : EventSectionBase
    {
        /// <summary>レイド種別</summary>
        [JsonProperty("raid_type")]
        public Const.EventRaidType raidType;

        /// <summary>公開期間番号</summary>
        [JsonProperty("term_number")]
        public int termNumber;

        /// <summary>達成番号</summary>
        [JsonProperty("rank")]
        public int rank;
#region extend

/// <summary>
/// Copies only id and eventId. raidType, termNumber and rank are kept.
/// </summary>
public virtual void Merge(EventSectionBase data)
{
    id = data.id;
    eventId = data.eventId;
}
#endregion
    }
}
