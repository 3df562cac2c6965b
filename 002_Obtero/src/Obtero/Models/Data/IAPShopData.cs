/*
 * One in-app purchase shop offer read from JSON, with its products in giftPackage. Every scalar
 * member, including price, sort order, purchase limit and the start and end dates, is kept as a
 * raw string, so callers must parse any number or date themselves. Several member names differ
 * from their keys, such as name for gift_name, id for shop_iap_id and product_id for
 * product_identifier.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class IAPShopData : AbstractEntity
    {
        [JsonProperty("gift_name")] public string name;
        [JsonProperty("sort_Order")] public string sortOrder;
        [JsonProperty("limited_buy_num")] public string limitedBuyNum;
        [JsonProperty("gift_package")] public List<IAPProductData> giftPackage;
        [JsonProperty("picture_id")] public string pic_id;
        [JsonProperty("short_explanation")] public string shortExplanation;
        [JsonProperty("explanation")] public string explanation;
        [JsonProperty("shop_iap_id")] public string id;
        [JsonProperty("end_at")] public string end_At;
        [JsonProperty("start_at")] public string start_At;
        [JsonProperty("end_sale_at")] public string sale_End_At;
        [JsonProperty("price")] public string price;
        [JsonProperty("sale_platform")] public string salePlatform;
        [JsonProperty("product_identifier")] public string product_id;


    }
}
