/*
 * Describes one gacha from JSON, including which item type it offers. Its sort order is not read
 * from JSON. It is derived from that item type, so gachas sort as Bat, Glove, Spike, All and then
 * any other type.
 */
using System;

using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class GachaData : AbstractEntity, SortOrderEntity, IdentifiableEntity
    {
        private int _id;

        // ガチャグループID
        [JsonProperty("gacha_group_id")]
        public int gachaGroupId;

        // ガチャ名
        [JsonProperty("name")]
        public string name;

        // ガチャ内商品タイプ
        [JsonProperty("gacha_game_item_type")]
        public GachaGameItemType gachaGameItemType;

        // 回転盤装飾画像
        [JsonProperty("gacha_wheel_image_name")]
        public string gachaWheelImageName;

        // 回転盤吹き出し画像
        [JsonProperty("gacha_wheel_balloon_image_name")]
        public string gachaWheelBalloonImageName;

        #region コンストラクタ
        public GachaData()
        {
        }
        #endregion

        #region SortOrderEntity
        [JsonIgnore]
        public virtual int? sortOrder {
            get
            {
                // This order differs from the enum numbers: Bat (3) sorts first at 0, while All
                // (1) sorts at 3. An unrecognised type number from JSON falls to 4.
                switch (this.gachaGameItemType)
                {
                    case GachaGameItemType.Bat:
                        {
                            return 0;
                        }
                    case GachaGameItemType.Glove:
                        {
                            return 1;
                        }
                    case GachaGameItemType.Spike:
                        {
                            return 2;
                        }
                    case GachaGameItemType.All:
                        {
                            return 3;
                        }
                    default:
                        {
                            return 4;
                        }
                }
            }
            // Assignments are discarded, because the value is always computed from
            // gachaGameItemType.
            set {
            }
        }
        #endregion // SortOrderEntity

        #region IdentifiableEntity
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion // IdentifiableEntity

        /// <summary>
        /// Values match the gacha_game_item_type numbers in the JSON.
        /// GachaGameItemData.CheckGachaGameItemType maps Bat, Glove and Spike to the
        /// ItemBase.ItemType of the same name.
        /// </summary>
        public enum GachaGameItemType
        {
            All = 1,
            Glove = 2,
            Bat = 3,
            Spike = 4,
        }
    }
}
