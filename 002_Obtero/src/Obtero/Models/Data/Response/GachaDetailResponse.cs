/*
 * Decoded gacha detail: explanation text, an image name, and separate fielder and pitcher item
 * lists that both use GachaGameItemData.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GachaDetailResponse : AbstractEntity
    {
        [JsonProperty("explanation")]

        public String explanation;

        [JsonProperty("image_name")]

        public String imageName;

        [JsonProperty("fielder_game_items")]

        public List<GachaGameItemData> fielderGameItems;

        [JsonProperty("pitcher_game_items")]

        public List<GachaGameItemData> pitcherGameItems;
    }
}
