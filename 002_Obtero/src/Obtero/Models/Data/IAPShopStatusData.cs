/*
 * A grant day number and its status code, both read from JSON as integers.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class IAPShopStatusData : AbstractEntity
    {
        [JsonProperty("grant_day")] public int day;
        [JsonProperty("status")] public int status;

    }
}
