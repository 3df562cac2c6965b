/*
 * Adds a cutie id to an event user ranking row.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>（レスポンス）イベントキューティーランキングデータ</summary>
    [Serializable]
    public class EventCutieUserRankingLargeData : EventUserRankingLargeData
    {
        /// <summary>キューティーID</summary>
        [JsonProperty("cutie_id")]
        public int cutieId;
#region extend

    /// <summary>
    /// Copies sortOrder, rank, point and pointType. cutieId is left unchanged, so set it
    /// separately.
    /// </summary>
    public virtual void Merge(EventUserRankingLargeData data)
    {
        sortOrder = data.sortOrder;
        rank = data.rank;
        point = data.point;
        pointType = data.pointType;
    }
#endregion
    }
}
