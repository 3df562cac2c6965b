/*
 * Champion record for one block in one season, holding the file names of the full newspaper image
 * and of its thumbnail.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class InterleagueChampionBlockData : AbstractEntity
    {
        [JsonProperty("season_id")] public int seasonId;
        [JsonProperty("block_id")] public int blockId;
        [JsonProperty("newspaper_image_name")] public string newspaperImageName;
        [JsonProperty("newspaper_thumb_image_name")] public string newspaperThumbImageName;
    }
}
