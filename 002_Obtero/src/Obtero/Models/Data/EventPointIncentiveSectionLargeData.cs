/*
 * Maps a point incentive section of an event: its raid and point kinds, a point threshold, a name
 * and an optional level. It can find its own rewards in the master data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>イベントポイントインセンティブ報酬受取セクションマスタ</summary>
    [Serializable]
    public class EventPointIncentiveSectionLargeData : EventSectionBase
    {
        /// <summary>レイド種別</summary>
        [JsonProperty("raid_type")]
        public Const.EventRaidType raidType;

        /// <summary>ポイント種別</summary>
        [JsonProperty("point_type")]
        public Const.EventPointType pointType;

        /// <summary>ポイント</summary>
        [JsonProperty("point")]
        public long point;

        /// <summary>名称</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>レベル</summary>
        [JsonProperty("level")]
        public int? level;
#region extend

    /// <summary>
    /// Scans the whole MasterDataManager.eventPointIncentiveSectionProducts list on every call. It
    /// returns a new list of the rows whose section id equals this id, and an empty list when none
    /// match.
    /// </summary>
    public List<EventPointIncentiveSectionProductLargeData> GetProducts()
    {
        List<EventPointIncentiveSectionProductLargeData> products = MasterDataManager.eventPointIncentiveSectionProducts.FindAll(delegate(EventPointIncentiveSectionProductLargeData m) { return (m.eventPointIncentiveSectionId == this.id); });
        return products;
    }

    /// <summary>
    /// GetPoint and GetName override the base so that generic section code reads this row's point
    /// and name.
    /// </summary>
    public override long GetPoint() 
    {
        return point;
    }

    public override string GetName() 
    {
        return name;
    }

    /// <summary>
    /// Copies only id and eventId. The incentive-specific fields are left untouched.
    /// </summary>
    public virtual void Merge(EventSectionBase data)
    {
        id = data.id;
        eventId = data.eventId;
    }
#endregion
    }
}
