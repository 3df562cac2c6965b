/*
 * Base for square attribute payloads, carrying the stories list from JSON and picking one story at
 * random.
 */
#region

using Newtonsoft.Json;
using System;
using System.Collections.Generic;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class SquareAttrsBase : AbstractEntity
    {
        [JsonProperty("stories")]
        public List<StoryData> stories;
 
        public SquareAttrsBase()
        {
        }

        public StoryData GetStory()
        {
            if ((stories == null) || (stories.Count == 0))
            {
                return null;
            }
            // A null or empty list returns null. Otherwise Next's upper bound is exclusive, so any
            // index from 0 to Count-1 can be picked.
            Random rand = new Random();
            return stories[rand.Next(0, stories.Count)];
        }
    }
}
