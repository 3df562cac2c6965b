/*
 * Holds the JSON response whose gacha_list array maps to gachaList.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class GachaOddsResponse : AbstractEntity
    {
        [JsonProperty( "gacha_list" )]          public List<GachaWithOddsListData>  gachaList;
    }
}
