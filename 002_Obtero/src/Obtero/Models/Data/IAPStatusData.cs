/*
 * Status list for one shop offer: the JSON key data fills status, and shop_iap_id is kept as a
 * string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class IAPStatusData : AbstractEntity
    {
        [JsonProperty("data")] public List<IAPShopStatusData> status;
        [JsonProperty("shop_iap_id")] public string id;
    }
}
