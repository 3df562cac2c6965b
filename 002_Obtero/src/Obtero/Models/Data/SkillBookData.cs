/*
 * Holds a skill book's master values and lets the book be shown as a product. Series-level values
 * and the skill itself are not stored here. They are looked up in MasterDataManager by the held
 * ids on every read. The ProductEntity members are marked JsonIgnore and keep their own state
 * outside the JSON.
 */
#region

using Obtero.Common;
using Newtonsoft.Json;

#endregion

namespace Obtero.Models.Data
{
    /// <summary>
    /// スキル本のマスタ。報酬として表示するときは、この本 1 種類を指す商品として扱う。
    /// </summary>
    [System.Serializable]
    public class SkillBookData : ItemBase, ProductEntity
    {
        /// <summary>
        /// Starts as Skillbook, but the setter allows a different product type on a single
        /// instance.
        /// </summary>
        private Const.ProductType _productType = Const.ProductType.Skillbook;
        /// <summary>
        /// amount and productParameters are never read from JSON. They stay 0 and null until the
        /// code that shows the book as a product sets them.
        /// </summary>
        private int _amount;
        private ProductParameters _productParameters;

        [JsonProperty("skill_book_series_id")]
        public int skillBookSeriesId;

        [JsonProperty("skill_id")]
        public int skillId;

        [JsonProperty("experience_point")]
        public int experiencePoint;

        [JsonProperty("skill_convert_coin")]
        public int skillConvertCoin;

        [JsonProperty("skill_remove_coin")]
        public int skillRemoveCoin;

        public SkillBookData()
        {
        }

        /// <summary>
        /// Personality and grade belong to the series; 0 when the series is not in master data.
        /// </summary>
        [JsonIgnore]
        public int personalityId
        {
            get
            {
                // Each read repeats the series lookup, so reading both personalityId and grade
                // does two lookups.
                SkillBookSeriesData series = GetSeriesData();
                return series != null ? series.personalityId : 0;
            }
        }

        [JsonIgnore]
        public int grade
        {
            get
            {
                SkillBookSeriesData series = GetSeriesData();
                return series != null ? series.grade : 0;
            }
        }

        public SkillBookSeriesData GetSeriesData()
        {
            return MasterDataManager.GetSkillBookSeries(skillBookSeriesId);
        }

        public SkillData GetSkillData()
        {
            return MasterDataManager.GetSkillData(skillId);
        }

        [JsonIgnore]
        public virtual Const.ProductType productType
        {
            get { return _productType; }
            set { _productType = value; }
        }

        /// <summary>
        /// As a product, the book's number is its own id.
        /// </summary>
        [JsonIgnore]
        public virtual int productNumber
        {
            // Setting productNumber overwrites the book's own id, so the two values can never
            // differ.
            get { return id; }
            set { id = value; }
        }

        [JsonIgnore]
        public virtual int amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        [JsonIgnore]
        public virtual ProductParameters productParameters
        {
            get { return _productParameters; }
            set { _productParameters = value; }
        }
    }
}
