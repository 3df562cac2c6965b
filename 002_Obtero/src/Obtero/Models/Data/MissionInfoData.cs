/*
 * Bundles a mission with the user's progress, its awards, an explanation, neighbor data and two
 * stories. It offers helpers that return the first award and a story that combines the one-time
 * and regular stories.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MissionInfoData : AbstractEntity
    {
        [JsonProperty("user_mission_progress")]
        public UserMissionProgressLargeData userMissionProgress;

        [JsonProperty("mission")]
        public MissionLargeData mission;

        [JsonProperty("mission_awards")]
        public List<MissionAwardLargeData> missionAwards;

        [JsonProperty("explanation")]
        public string explanation;

        [JsonProperty("one_time_story")]
        public StoryData oneTimeStory;

        [JsonProperty("story")]
        public StoryData story;

        [JsonProperty("user_neighbor")]
        public UserNeighborLargeData userNeighbor;

        #region メソッド

        /// <summary>
        /// Throws ArgumentOutOfRangeException when missionAwards is empty and
        /// NullReferenceException when it is null.
        /// </summary>
        public ProductEntity GetFirstAwardItem()
        {
            return this.missionAwards[0];
        }

        /// <summary>
        /// Once the progress reports the story as read, returns story alone, which can be null.
        /// Otherwise builds a new StoryData whose lines are the one-time story's lines followed by
        /// the regular story's lines. Expects userMissionProgress to be set.
        /// </summary>
        public StoryData GetMergedStoryData()
        {
            if (userMissionProgress.HasRead()) {
                return story;
            }

            StoryData data = new StoryData();
            // Takes the id from story, else from oneTimeStory, else the new object's own default
            // id when both are null.
            data.id = (story ?? oneTimeStory ?? data).id;
            data.storySerifs = new List<StorySerifLargeData>();

            if (oneTimeStory != null) {
                data.storySerifs.AddRange(oneTimeStory.storySerifs);
            }
            if (story != null) {
                data.storySerifs.AddRange(story.storySerifs);
            }

            return data;
        }

        #endregion
    }
}
