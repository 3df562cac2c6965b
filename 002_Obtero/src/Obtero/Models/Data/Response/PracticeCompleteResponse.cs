/*
 * Reply model for a completed practice: friendship before and after, the updated player, several
 * item lists and optional follow-ups such as unlocked practices, overflow gifts and stories. The
 * nullable ints (coin, practiceId) keep "not sent" apart from zero, while the plain ints default
 * to 0 when their keys are absent.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeCompleteResponse : AbstractEntity {
        [JsonProperty("coin")]
        public int? coin;

        /// <summary>
        /// Paired with beforeFriendship, so a change can be derived from the two: for example, 120
        /// here with 100 before gives 20.
        /// </summary>
        [JsonProperty("friendship")]
        public int friendship;

        [JsonProperty("before_friendship")]
        public int beforeFriendship;

        [JsonProperty("player")]
        public PlayerLargeData player;

        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;

        [JsonProperty("user_game_items")]
        public List<UserGameItemLargeData> userGameItems;

        [JsonProperty("user_cutie_growth_items")]
        public List<UserCutieGrowthItemData> userCutieGrowthItems;

        [JsonProperty("user_cutie_cure_items")]
        public List<UserCutieCureItemData> userCutieCureItems;

        [JsonProperty("user_cutie_utility_items")]
        public List<UserCutieUtilityItemData> userCutieUtilityItems;

        [JsonProperty("user_tutorial_phase")]
        public UserTutorialPhaseLargeData userTutorialPhase;

        [JsonProperty("event_practice_unlock_story")]
        public StoryData eventPracticeUnlockStory;

        [JsonProperty("event_unlock_practices")]
        public List<PracticeLargeData> eventUnlockPractices;

        /// <summary>
        /// Null when the key is missing, so an empty reply and an empty list are not the same here.
        /// </summary>
        [JsonProperty("overflow_user_gifts")]
        public List<UserGiftLargeData> overflowUserGifts;

        [JsonProperty("story")]
        public StoryData story;

        /// <summary>
        /// Read through the project's BoolConverter instead of Json.NET's default bool handling.
        /// </summary>
        [JsonProperty("can_request_friend")]
        [JsonConverter(typeof(BoolConverter))]
        public bool canRequestFriend;

        [JsonProperty("practice_id")]
        public int? practiceId;
    }
}
