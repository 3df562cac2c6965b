namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>選手一覧取得API返却データ</summary>
    [Serializable]
    public class PlayerListResponse : AbstractEntity
    {
        /// <summary>選手一覧</summary>
        [JsonProperty("players")]
        public List<PlayerLargeData> players;
        /// <summary>ユーザー情報</summary>
        [JsonProperty("user")]
        public UserMinimumData user;
        /// <summary>装備中ゲームアイテム情報</summary>
        [JsonProperty("equipped_user_game_items")]
        public List<EquippedUserGameItemData> equippedUserGameItems;
    }
}
