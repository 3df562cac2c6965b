/*
 * Decoded gacha list holding gold, gacha groups and the user's group records.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GachaListResponse : AbstractEntity
    {
        [JsonProperty("gold")]

        public Int32 gold;

        [JsonProperty("gacha_groups")]

        public List<GachaGroupData> gachaGroups;

        [JsonProperty("user_gacha_groups")]

        public List<UserGachaGroupData> userGachaGroups;

        /// <summary>
        /// Marked Obsolete, so any code that uses it gets a compiler warning, but it is still
        /// mapped to the gachas key.
        /// </summary>
        [JsonProperty("gachas")]
        [Obsolete]

        public List<GachaData> gachas;
    }
}
