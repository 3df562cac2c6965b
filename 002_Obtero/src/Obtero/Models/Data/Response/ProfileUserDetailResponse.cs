/*
 * User profile reply combining user, player and team records, a message, and friendship, favorite
 * and farm values. Most of the numeric values are nullable so that absence is kept, and
 * IsFavoriteFriend turns the favorite status into a bool.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfileUserDetailResponse : AbstractEntity {
        [JsonProperty("user")]
        public UserMinimumData user;

        [JsonProperty("player")]
        public ProfileUserDetailPlayerData player;

        [JsonProperty("team")]
        public TeamMinimumData team;

        [JsonProperty("user_message")]
        public string userMessage;

        [JsonProperty("friend_status")]
        public int? friendStatus;

        [JsonProperty("friendship")]
        public int? friendship;

        [JsonProperty("favorite_friend_status")]
        public int? favoriteFriendStatus;

        [JsonProperty("farm_league_id")]
        public int? farmLeagueId;

        /// <summary>
        /// Nullable date read through DateTimeConverter; an absent key stays null.
        /// </summary>
        [JsonProperty("farm_expired_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? farmExpiredAt;

        public bool IsFavoriteFriend() {
	        // Null and 0 both give false and any other value gives true: null gives false, 0 gives
	        // false, 2 gives true.
	        return this.favoriteFriendStatus != null && this.favoriteFriendStatus != 0;
        }
    }
}
