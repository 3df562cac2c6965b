/*
 * Carries the equipped items sent in a request, one optional UserGameItemLargeData per slot under
 * the JSON keys glove, bat and spike, and turns the filled slots into a list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>（リクエスト）装備ガチャ済みゲームアイテム各種データ</summary>
    [Serializable]
    public class EquippedUserGameItemData : AbstractEntity
    {

        /// <summary>(value pushed into Dictionary <gloveUserGameItemUuid>)</summary>
        [JsonProperty("glove")]
        public UserGameItemLargeData glove;

        /// <summary>(value pushed into Dictionary <batUserGameItemUuid>)</summary>
        [JsonProperty("bat")]
        public UserGameItemLargeData bat;

        /// <summary>(value pushed into Dictionary <spikeUserGameItemUuid>)</summary>
        [JsonProperty("spike")]
        public UserGameItemLargeData spike;
#region extend

/// <summary>
/// Builds a new list on each call in bat, glove, spike order and skips null slots. With nothing
/// equipped it returns an empty list, never null.
/// </summary>
public List<UserGameItemLargeData> ToList()
{
    List<UserGameItemLargeData> items = new List<UserGameItemLargeData>();

    if (bat != null)    items.Add(bat);
    if (glove != null)  items.Add(glove);
    if (spike != null)  items.Add(spike);

    return items;
}

#endregion
    }
}
