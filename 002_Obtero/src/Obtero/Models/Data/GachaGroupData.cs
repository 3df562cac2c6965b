/*
 * Describes a gacha group from JSON: its payment type, weather attribute, price, draw limit,
 * display options and images, with id, term and sort properties for the shared entity interfaces.
 * gachaType decides where the user's spendable balance is read in MyUserData, how that currency is
 * named, and which price format is used. GetTextDrawPointWithValue builds on GetDrawPointName.
 * Event groups use itemId to point at an item, both for the amount held and for the name shown.
 */
using System;

using Newtonsoft.Json;

using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
    [Serializable]
    public class GachaGroupData : AbstractEntity, IdentifiableEntity, TermEntity, SortPriorityEntity, SortOrderEntity
    {
        private int _id;
        private DateTime _startAt;
        private DateTime _endAt;
        private int? _sortPriority;
        private int? _sortOrder;

        // ガチャ種類
        [JsonProperty("gacha_type")]
        public GachaType gachaType;

        // ガチャ天気属性
        [JsonProperty("gacha_weather_attribute")]
        public GachaWeatherAttribute gachaWeatherAttribute;

        // ガチャグループ名
        [JsonProperty("name")]
        public string name;

        // 回数券等アイテムID (＝ガチャ種類が回数券、イベント属性時のみ)
        [JsonProperty("item_id")]
        public int? itemId;

        // 価格
        [JsonProperty("price")]
        public int price;

        // 抽選上限数
        [JsonProperty("draw_limit")]
        public int? drawLimit;

        // 抽選上限表示タイプ
        [JsonProperty("draw_limit_display_type")]
        public DrawLimitDisplayType drawLimitDisplayType;

        // 終了文言表示タイプ
        [JsonProperty("end_at_display_type")]
        public EndAtDisplayType endAtDisplayType;

        // 当選確率ボタン非表示フラグ
        [JsonProperty("hide_odds_button")]
        [JsonConverter(typeof(BoolConverter))]
        public bool hideOddsButton;

        // 装飾名
        [JsonProperty("design_name")]
        public string designName;

        // ガチャ種類選択ボタン画像
        [JsonProperty("button_image_name")]
        public string buttonImageName;

        // ガチャ一覧－トップガチャ画像
        [JsonProperty("advertisement_image_name")]
        public string advertisementImageName;

        // ガチャ一覧－ガチャ画像
        [JsonProperty("banner_image_name")]
        public string bannerImageName;

        // 回数
        [JsonProperty("draw_num")]
        public int drawNum;

        // 追加装飾画像
        [JsonProperty("optional_image_name")]
        public string optionalImageName;

        #region コンストラクタ
        public GachaGroupData()
        {
        }
        #endregion

        /// <summary>
        /// ガチャ抽選上限数を取得する
        /// </summary>
        /// <returns></returns>
        public int GetDrawLimit()
        {
            // A missing draw limit is treated as 0, which HasDrawLimit reads as no limit. A stored
            // limit of 5 returns 5, and HasDrawLimit then returns true.
            return this.drawLimit.HasValue ? this.drawLimit.Value : 0;
        }

        /// <summary>
        /// ガチャ抽選上限数の設定があるかを取得する
        /// </summary>
        /// <returns></returns>
        public bool HasDrawLimit()
        {
            // A stored zero or negative value also counts as no limit.
            return 0 < GetDrawLimit();
        }

        /// <summary>
        /// 現在でユーザーが抽選ポイントを何個所持しているかを取得する
        /// </summary>
        /// <returns>
        /// int
        /// </returns>
        public int GetHaveDrawPoint()
        {
            // Each gacha type reads a different balance from MyUserData.Instance. None or any
            // unlisted value yields 0, so callers see an empty balance rather than an error.
            switch (this.gachaType)
            {
                case GachaType.GachaPoint:
                {
                    return MyUserData.Instance.gachaPoint;
                }
                case GachaType.Gold:
                {
                    return MyUserData.Instance.gold;
                }
                case GachaType.Event:
                {
                    // A missing itemId is looked up as item 0.
                    return MyUserData.Instance.GetItemHavingAmount(this.itemId.HasValue ? this.itemId.Value : 0);
                }
                case GachaType.GachaVoucher:
                {
                    return MyUserData.Instance.gachaVoucher;
                }
                default:
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// ガチャの種別で表示する抽選ポイントの単複を取得する
        /// </summary>
        /// <returns></returns>
        public string GetDrawPointName()
        {
            // Gold and the two point types have fixed localized names, while Event uses the name
            // of the master item given by itemId.
            switch (this.gachaType)
            {
                case GachaType.Gold:
                {
                    return Localization.instance.Get("gacha_draw_point_name_gold");
                }
                // GachaPoint and GachaVoucher share one localization key, so both show the same
                // name.
                case GachaType.GachaPoint:
                case GachaType.GachaVoucher:
                {
                    return Localization.instance.Get("gacha_draw_point_name_gacha_point");
                }
                case GachaType.Event:
                {
                    ItemData item = MasterDataManager.GetItem(this.itemId.HasValue ? this.itemId.Value : 0);
                    if(item != null)
                    {
                        return item.name;
                    }
                    // An Event group whose item is not found leaves the switch and gets the
                    // empty-name text, the same as None.
                    break;
                }
            }
            return Localization.instance.Get("gacha_draw_point_name_empty");
        }

        /// <summary>
        /// 抽選時の価格表示用のテキストを取得する
        /// </summary>
        /// <returns>テキスト</returns>
        public string GetTextDrawPointWithValue(int value)
        {
            string format;
            // Gold uses its own format, while GachaPoint, Event and GachaVoucher share the ticket
            // format. Any other type skips formatting and returns only the name text, so value is
            // not shown.
            switch (this.gachaType)
            {
                case GachaType.Gold:
                    format = Localization.instance.Get("gacha_draw_point_price_format_gold");
                    break;
                case GachaType.GachaPoint:
                case GachaType.Event:
                case GachaType.GachaVoucher:
                    format = Localization.instance.Get("gacha_draw_point_price_format_ticket");
                    break;
                default:
                    return this.GetDrawPointName();
            }

            // The name is format argument 0 and the value is argument 1. For example, a Gold group
            // priced 300 passes the localized gold name and 300.
            return string.Format(format, this.GetDrawPointName(), value);
        }

        /// <summary>
        /// 天気属性を取得する
        /// </summary>
        public GachaGroupData.GachaWeatherAttribute GetGachaWeatherAttribute()
        {
            // The raw field is passed to Weather.GetGachaWeatherAttribute, and that method's
            // result is returned instead of the field itself.
            return Weather.GetGachaWeatherAttribute(this.gachaWeatherAttribute);
        }

        #region Enums
        /// <summary>
        /// Numbers match the gacha_type values in JSON. None is 0, which is also the enum default,
        /// so a group whose JSON omits the key behaves as None in every switch above.
        /// </summary>
        public enum GachaType
        {
            None        = 0,
            GachaPoint  = 1,
            Gold        = 2,
            Event       = 3,
            GachaVoucher = 4,
        }

        public enum GachaWeatherAttribute
        {
            None    = 0,
            Sunny   = 1,
            Rainy   = 2,
            Cloudy  = 3,
            All     = 99,
        }

        /// <summary>
        /// Neither member is 0, so a group whose JSON omits this key holds 0, which matches no
        /// named value.
        /// </summary>
        public enum DrawLimitDisplayType
        {
            Hide = 1,
            Disable = 2,
        }

        /// <summary>
        /// As with DrawLimitDisplayType, there is no 0 member, so an omitted key leaves an unnamed
        /// value.
        /// </summary>
        public enum EndAtDisplayType
        {
            None = 1,
            DateTime = 2,
            DateTimeAndRemainingTime = 3,
        }
        #endregion // Enums

        #region IdentifiableEntity
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion // IdentifiableEntity

        #region TermEntity
        /// <summary>
        /// startAt and endAt are non-nullable and go through DateTimeConverter to satisfy
        /// TermEntity. A key absent from the JSON leaves default(DateTime).
        /// </summary>
        [JsonProperty("start_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime startAt {
            get { return _startAt; }
            set { _startAt = value; }
        }
        [JsonProperty("end_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime endAt {
            get { return _endAt; }
            set { _endAt = value; }
        }
        #endregion // TermEntity

        #region SortPriorityEntity
        /// <summary>
        /// sortPriority and sortOrder are separate nullable values for SortPriorityEntity and
        /// SortOrderEntity. Null means the JSON gave no value.
        /// </summary>
        [JsonProperty("sort_priority")]
        public virtual int? sortPriority {
            get { return _sortPriority; }
            set { _sortPriority = value; }
        }
        #endregion // SortPriorityEntity

        #region SortOrderEntity
        [JsonProperty("sort_order")]
        public virtual int? sortOrder {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        #endregion // SortOrderEntity
    }
}
