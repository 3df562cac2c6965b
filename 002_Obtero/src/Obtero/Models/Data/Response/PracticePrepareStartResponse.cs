/*
 * Reply model holding the practice id and token, the board squares, the current physical value
 * with its update time, an expiry time, several optional stories about ability caps and
 * completion, tutorial and team data, and embedded raid and derby info objects. Both dates pass
 * through the project's DateTimeConverter. Reference members are null whenever their keys are
 * missing.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticePrepareStartResponse : AbstractEntity {
        /// <summary>
        /// Nullable, so a reply without a cap value gives null rather than 0.
        /// </summary>
        [JsonProperty("cap_ability")]
        public int? capAbility;

        [JsonProperty("cap_ability_story")]
        public StoryData capAbilityStory;

        [JsonProperty("cap_league_total_ability_story")]
        public StoryData capLeagueTotalAbilityStory;

        [JsonProperty("growth_lock_max_total_ability_story")]
        public StoryData growthLockMaxTotalAbilityStory;

        [JsonProperty("max_total_ability_stories")]
        public List<StoryData> maxTotalAbilityStories;

        [JsonProperty("upper_ability_stories")]
        public List<StoryData> upperAbilityStories;

        /// <summary>
        /// Non-nullable int: a missing key leaves 0, unlike the nullable practiceId on
        /// PracticeCompleteResponse.
        /// </summary>
        [JsonProperty("practice_id")]
        public int practiceId;

        [JsonProperty("practice_token")]
        public string practiceToken;

        [JsonProperty("squares")]
        public List<SquareData> squares;

        [JsonProperty("current_physical")]
        public int currentPhysical;

        /// <summary>
        /// Non-nullable, so a missing key leaves default(DateTime), that is DateTime.MinValue;
        /// expiredAt behaves the same way.
        /// </summary>
        [JsonProperty("physical_updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime physicalUpdatedAt;

        [JsonProperty("complete_story")]
        public StoryData completeStory;

        [JsonProperty("expired_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime expiredAt;

        [JsonProperty("max_player_friendship")]
        public int maxPlayerFriendship;

        [JsonProperty("facility_experience_point")]
        public int facilityExperiencePoint;

        [JsonProperty("tutorial_story_info")]
        public TutorialPracticeStoryInfoData tutorialStoryInfo;

        [JsonProperty("pair_training_practice_complete_story")]
        public StoryData pairTrainingPracticeCompleteStory;

        [JsonProperty("game_item_experience_point_disabled_story")]
        public StoryData gameItemExperiencePointDisabledStory;

        [JsonProperty("game_item_experience_point_completed_story")]
        public StoryData gameItemExperiencePointCompletedStory;

        [JsonProperty("team_band")]
        public TeamBandDetailData teamBand;

        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;

        /// <summary>
        /// A nested reply type reused as a field; PracticeResumeInfoResponse also carries a
        /// PracticeRaidInfoResponse.
        /// </summary>
        [JsonProperty("practice_raid_info")]
        public PracticeRaidInfoResponse practiceRaidInfo;

        /// <summary>
        /// Typed as PracticeStartDerbyInfoResponse, which is a different type from the
        /// PracticeDerbyInfoResponse in the resume reply.
        /// </summary>
        [JsonProperty("practice_derby_info")]
        public PracticeStartDerbyInfoResponse practiceDerbyInfo;
    }
}
