/*
 * Maps one reward of a daily ranking award section, tied to its section by
 * eventDailyRankingAwardSectionId.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベント日間ランキング報酬受取セクション報酬マスタ</summary>
    [Serializable]
    public class EventDailyRankingAwardSectionProductLargeData : EventSectionProductBase
    {
        /// <summary>イベント日間ランキング報酬受取セクションID</summary>
        [JsonProperty("event_daily_ranking_award_section_id")]
        public int eventDailyRankingAwardSectionId;
#region extend

/// <summary>
/// Lets code that works on EventSectionProductBase find the owning section without knowing this
/// subtype.
/// </summary>
public override int GetSectionId()
{
    return eventDailyRankingAwardSectionId;
}
/// <summary>
/// Copies id and the four product fields. The section id is not copied.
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
