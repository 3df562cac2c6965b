/*
 * Maps the startup JSON payload: version number, current season, asset bundle list, shop and
 * market catalogs, banners, maintenance info, ranking awards, time-of-day settings, numeric limits
 * and feature switches. Json.NET fills every member, each a public field, from its snake_case key
 * with no converters, so an absent key leaves 0 or null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class StartupJsonResponse : AbstractEntity
    {
        [JsonProperty ("version")]
        public int version;
        
        [JsonProperty ("current_season")]
        public SeasonLargeData currentSeason;
        
        [JsonProperty ("assetbundles")]
        public List<AssetbundleData> assetbundles;
        
        /// <summary>
        /// wifi_traffic_threshold is a long, so it can hold values beyond int range, which the int
        /// limits in this class cannot.
        /// </summary>
        [JsonProperty ("wifi_traffic_threshold")]
        public long wifiTrafficThreshold;
        
        [JsonProperty ("market_items")]
        public List<MarketItemLargeData> marketItems;
        
        [JsonProperty ("shop_pickups")]
        public List<ShopPickupData> shopPickups;
        
        [JsonProperty ("shop_items")]
        public List<ShopItemLargeData> shopItems;
        
        [JsonProperty ("shop_multi_items")]
        public List<ShopMultiItemLargeData> shopMultiItems;
        
        [JsonProperty ("shop_cutie_growth_items")]
        public List<ShopCutieGrowthItemLargeData> shopCutieGrowthItems;
        
        [JsonProperty ("shop_cutie_cure_items")]
        public List<ShopCutieCureItemLargeData> shopCutieCureItems;
        
        [JsonProperty ("shop_cutie_utility_items")]
        public List<ShopCutieUtilityItemLargeData> shopCutieUtilityItems;
        
        [JsonProperty ("multi_items")]
        public List<MultiItemLargeData> multiItems;
        
        [JsonProperty ("banners")]
        public List<BannerLargeData> banners;
        
        [JsonProperty ("maintenance")]
        public MaintenanceLargeData maintenance;
        
        [JsonProperty ("season_team_ranking_awards")]
        public List<SeasonTeamRankingAwardLargeData> seasonTeamRankingAwards;
        
        /// <summary>
        /// The time-of-date values arrive as raw strings and are not parsed here; the code that
        /// reads them has to parse whatever format the server sends.
        /// </summary>
        [JsonProperty ("beginning_time_of_date")]
        public string beginningTimeOfDate;
        
        [JsonProperty ("draw_lots_time_of_date")]
        public string drawLotsTimeOfDate;
        
        [JsonProperty ("koshien_game_time_of_dates")]
        public List<string> koshienGameTimeOfDates;
        
        [JsonProperty ("registerable_positions")]
        public List<RegisterablePositionData> registerablePositions;
        
        [JsonProperty ("http_timeout_secs")]
        public int httpTimeoutSecs;
        
        /// <summary>
        /// Reading featureSwitches with the indexer throws KeyNotFoundException for a missing
        /// switch name, and the whole dictionary is null when the key is absent; a null check
        /// followed by TryGetValue avoids both.
        /// </summary>
        [JsonProperty ("feature_switches")]
        public Dictionary<string, int> featureSwitches;
        
        [JsonProperty ("max_love_ranks")]
        public List<MaxLoveRankData> maxLoveRanks;
        
        [JsonProperty ("max_item_having_amount")]
        public int maxItemHavingAmount;
        
        [JsonProperty ("max_extension_amount")]
        public int maxExtensionAmount;
        
        [JsonProperty ("cheer_subtract_stamina")]
        public int cheerSubtractStamina;
        
        [JsonProperty ("active_user_maximum_inactive_days")]
        public int activeUserMaximumInactiveDays;
        
        [JsonProperty ("ad_video_rewards")]
        public List<AdVideoRewardData> adVideoRewards;
    }
}
