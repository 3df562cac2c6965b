/*
 * Maps one reward of a point incentive section, tied to it by eventPointIncentiveSectionId, which
 * the section's GetProducts matches against.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベントポイントインセンティブ報酬受取セクション報酬マスタ</summary>
    [Serializable]
    public class EventPointIncentiveSectionProductLargeData : EventSectionProductBase
    {
        /// <summary>イベントポイントインセンティブ報酬受取セクションID</summary>
        [JsonProperty("event_point_incentive_section_id")]
        public int eventPointIncentiveSectionId;
#region extend

    public override int GetSectionId()
    {
        return eventPointIncentiveSectionId;
    }
    /// <summary>
    /// Copies id and the four product fields but not the section id.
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
