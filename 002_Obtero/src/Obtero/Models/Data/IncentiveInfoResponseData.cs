/*
 * Response data for an incentive screen: asset, atlas and sprite names for the header and
 * background, two StoryData entries, a description text and a list of user gift details. It only
 * carries values read from JSON; nothing here loads the assets or stories it names.
 */
using System;
using System.Collections.Generic;
using Obtero.Common;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class IncentiveInfoResponseData : AbstractEntity
    {
        [JsonProperty("header_asset_name")] public string headerAssetName;
        [JsonProperty("background_asset_name")] public string backgroundAssetName;
        [JsonProperty("background_atlas_name")] public string backgroundAtlasName;
        [JsonProperty("background_sprite_name")] public string backgroundSpriteName;
        [JsonProperty("standing_story")] public StoryData standingStory;
        [JsonProperty("story")] public StoryData story;
        [JsonProperty("incentive_description")] public string incentiveDescription;
        [JsonProperty("user_gifts")] public List<UserGiftDetailData> userGifts;
    }
}
