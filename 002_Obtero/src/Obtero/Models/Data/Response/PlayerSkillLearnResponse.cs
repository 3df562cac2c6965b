/*
 * Reply model with the same player, skill book and coin trio as PlayerSkillImproveResponse, plus
 * tutorial phase and tutorial story data.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PlayerSkillLearnResponse : AbstractEntity {
        [JsonProperty("player")]
        public PlayerLargeData player;

        [JsonProperty("user_skill_book")]
        public UserSkillBookData userSkillBook;

        [JsonProperty("after_coin")]
        public int afterCoin;

        /// <summary>
        /// The tutorial fields are reference types and stay null when the reply omits them, so
        /// readers should check them before use.
        /// </summary>
        [JsonProperty("user_tutorial_phase")]
        public UserTutorialPhaseLargeData userTutorialPhase;

        [JsonProperty("tutorial_story")]
        public StoryData tutorialStory;
    }
}
