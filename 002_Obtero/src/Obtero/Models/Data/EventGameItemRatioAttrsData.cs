/*
 * Typed effect attributes of an event item: a list of minigame types and a list of skill ratios,
 * obtained through GetEffect.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベントアイテム効果属性機種割合データ</summary>
    [Serializable]
    public class EventGameItemRatioAttrsData : EventGameItemAttrsBase
    {
        /// <summary>機種ID</summary>
        [JsonProperty("minigame_types")]
        public List<Const.MinigameType> minigameTypes;

        /// <summary>機種割合</summary>
        [JsonProperty("skill_ratios")]
        public List<float> skillRatios;
#region extend

/// <summary>
/// EventGameItemAttrsBase declares no fields, so there is nothing to copy.
/// </summary>
public virtual void Merge(EventGameItemAttrsBase data)
{
}
#endregion
    }
}
