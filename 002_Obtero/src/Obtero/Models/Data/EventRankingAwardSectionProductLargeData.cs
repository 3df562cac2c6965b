/*
 * Maps one reward of a ranking award section, tied to it by eventRankingAwardSectionId.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベントランキング報酬受取セクション報酬マスタ</summary>
    [Serializable]
    public class EventRankingAwardSectionProductLargeData : EventSectionProductBase
    {
        /// <summary>イベントランキング報酬受取セクションID</summary>
        [JsonProperty("event_ranking_award_section_id")]
        public int eventRankingAwardSectionId;
#region extend

/// <summary>
/// Exposes that link through the base GetSectionId.
/// </summary>
public override int GetSectionId()
{
    return eventRankingAwardSectionId;
}
/// <summary>
/// Copies id and the four product fields and leaves the section id as it was.
/// </summary>
public virtual void Merge(EventSectionProductBase data)
{
    id = data.id;
    productType = data.productType;
    productNumber = data.productNumber;
    amount = data.amount;
    productParameters = data.productParameters;
}
#endregion
    }
}
