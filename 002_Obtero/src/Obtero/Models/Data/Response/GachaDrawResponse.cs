/*
 * Decoded draw reply that combines item and gift lists, three integer balances, one item record,
 * odds data, and the user's gacha and gacha group records.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GachaDrawResponse : AbstractEntity
    {
        [JsonProperty("user_game_items")]

        public List<UserGameItemLargeData> userGameItems;

        [JsonProperty("user_gifts")]

        public List<UserGiftLargeData> userGifts;

        /// <summary>
        /// The Int32 members gold, gachaPoint and gachaVoucher fall back to 0 when their keys are
        /// absent, so a 0 cannot be told apart from a missing value.
        /// </summary>
        [JsonProperty("gold")]

        public Int32 gold;

        [JsonProperty("gacha_point")]

        public Int32 gachaPoint;

        [JsonProperty("user_item")]

        public UserItemLargeData userItem;

        [JsonProperty("gacha_voucher")]

        public Int32 gachaVoucher;

        [JsonProperty("ball_odds")]

        public GachaWithOddsListData ballOdds;

        [JsonProperty("user_gacha_group")]

        public UserGachaGroupData userGachaGroup;

        [JsonProperty("user_gacha")]

        public UserGachaData userGacha;

        [JsonProperty("gacha_draw_action")]

        public GachaDrawActionData gachaDrawAction;

        /// <summary>
        /// Plain text that stays null when the key is missing.
        /// </summary>
        [JsonProperty("having_limit_message")]

        public String havingLimitMessage;
    }
}
