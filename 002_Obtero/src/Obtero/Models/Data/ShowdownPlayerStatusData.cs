/*
 * Carries a player's showdown level and experience points as read from JSON. experiencePoint is
 * nullable, so a null or absent value stays null instead of becoming zero.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class ShowdownPlayerStatusData : AbstractEntity
    {
        [JsonProperty("level")]
        public int level;

        [JsonProperty("experience_point")]
        public long? experiencePoint;

        public ShowdownPlayerStatusData()
        {
        }
    }
}
