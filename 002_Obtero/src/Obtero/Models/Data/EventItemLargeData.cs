/*
 * Maps an event item row that links an event to an item id under an item kind. It resolves the
 * full ItemData from master data on first use.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>イベントアイテムマスタ</summary>
    [Serializable]
    public class EventItemLargeData : AbstractEntity, IdentifiableLongEntity
    {
        private ItemData _itemData;
        private long _id;
        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>種別</summary>
        [JsonProperty("type")]
        public Type type;

        /// <summary>アイテムID</summary>
        [JsonProperty("item_id")]
        public int itemId;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual long id {
            get { return _id; }
            set { _id = value; }
        }
#region enum

/// <summary>
///     種別
///     Via EventItemLargeData.type
/// </summary>
public enum Type {
    ChanceAmulet    = 1,
    EventCheer      = 2,
    RaidTicket      = 3,
    ExpUpCard       = 4,
    LoveCard        = 5,

}
#endregion
#region extend

/// <summary>
/// Looks the item up through MasterDataManager.GetItem once and keeps the result. A null result is
/// looked up again on the next read. Changing itemId later does not refresh a value already kept.
/// </summary>
public ItemData itemData {
    get {
        if (_itemData == null) {
            _itemData = MasterDataManager.GetItem(itemId);
        }
        return _itemData;
    }
}
#endregion
    }
}
