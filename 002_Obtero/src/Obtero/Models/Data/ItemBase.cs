/*
 * Shared item fields read from JSON: id, name, type, short and long explanation, expiry, recycle
 * flag and three coin values, together with the ItemType enum and the set of avatar item types.
 * ItemData derives from this class and copies each of these fields in its Merge, so a field added
 * here also needs a line there to be carried over.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class ItemBase : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// Type numbers are fixed and have gaps, with 5, 20 and 30 unused, so each member must keep
        /// its number for incoming type values to map to it. They do not line up with
        /// ItemData.Category: CollectionItem is 6 here and 3 there.
        /// </summary>
        [Serializable]
        public enum ItemType
        {
            // アイテムなし（空欄の表示）
            Null = 0,

            // 体力回復アイテム
            Recovery = 1,

            // グローブ
            Glove = 2,

            // バット
            Bat = 3,

            // スパイク
            Spike = 4,

            // Obtero.Models.Data.ItemData.Category.CollectionItem
            CollectionItem = 6,

            // 野球帽
            Cap = 7,

            // 顔
            Face = 8,

            // ベルト
            Belt = 9,

            // ユニフォーム
            Uniform = 10,

            // 部活ワッペン
            Emblem = 11,

            // 前進カード
            CardForward = 12,

            // ゲージ+xカード
            CardAbilityGaugeSquare = 13,

            // 金コイン入手xカード
            CardMultiCoinGetSquare = 14,

            // サイコロの目増減カード
            CardDiceCount = 15,

            // 応援団カード
            CardTeamBand = 16,

            // イベント応援団
            CardEventCheer = 17,

            // イベントアイテム
            EventItem = 18,

            // イベントチケット
            EventTicket = 19,

            // キューティー育成材料
            CutieGrowth = 21,

            // キューティー回復
            CutieCure = 22,

            // レイドチケット
            RaidTicket = 23,

            // スキルの書
            SkillBook = 24,

            // 表示のみ
            DisplayShopOnly = 25,

            DisplayLockerOnly = 26,

            DisplayLockerAndShop = 27,

            DisplayNotLockerNorShop = 28,

            // 経験値アップカード
            CardExperienceImprovement = 29,

            // ラブカード
            LoveCard = 31,

            CutieUtility = 32,
        }

        private int _id;

        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [JsonProperty("name")] public string name;

        [JsonProperty("type")] public ItemBase.ItemType type;
        [JsonProperty("short_explanation")] public string shortExplanation;

        [JsonProperty("explanation")] public string explanation;

        [JsonProperty("expired_at")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        public DateTime expiredAt;

        /// <summary>
        /// Read through the project's BoolConverter rather than the default boolean handling.
        /// </summary>
        [JsonProperty("can_recycle")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
        public bool canRecycle;

        [JsonProperty("recycle_coin")] public int recycleCoin;

        [JsonProperty("recycle_sale_coin")] public int recycleSaleCoin;

        [JsonProperty("sale_coin")] public int saleCoin;

        /// <summary>
        /// The five avatar part types; Glove, Bat and Spike are not among them.
        /// </summary>
        public static readonly ItemBase.ItemType[] avatarItemTypes = new ItemBase.ItemType[]
        {
            ItemBase.ItemType.Cap,
            ItemBase.ItemType.Face,
            ItemBase.ItemType.Belt,
            ItemBase.ItemType.Uniform,
            ItemBase.ItemType.Emblem
        };
    }
}
