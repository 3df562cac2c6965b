/*
 * Extends a cutie ranking row with an emblem item id and held amount, and can take its ranking
 * fields from another row.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>（レスポンス）イベントキューティーランキングデータ（エンブレム付き）</summary>
    [Serializable]
    public class EventCutieUserRankingEmblemData : EventCutieUserRankingLargeData
    {
        /// <summary>エンブレムアイテムID</summary>
        [JsonProperty("emblem_item_id")]
        public int emblemItemId;

        /// <summary>所有状態か</summary>
        [JsonProperty("emblem_having_amount")]
        public int emblemHavingAmount;
#region extend

    /// <summary>
    /// This is an overload of the base Merge(EventUserRankingLargeData), not an override. It copies
    /// the four ranking fields plus cutieId and leaves both emblem fields as they were.
    /// </summary>
    public virtual void Merge(EventCutieUserRankingLargeData data)
    {
        sortOrder = data.sortOrder;
        rank = data.rank;
        point = data.point;
        pointType = data.pointType;
        cutieId = data.cutieId;
    }
#endregion
    }
}
