/*
 * Decoded list of detailed group odds that differs from GachaGroupOddsResponse only in its element
 * type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GachaGroupOddsDetailResponse : AbstractEntity
    {
        [JsonProperty("gacha_group_odds_list")]

        public List<GachaGroupOddsDetailData> gachaGroupOddsList;
    }
}
