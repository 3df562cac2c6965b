/*
 * Describes a skill book series loaded from JSON and resolves its personality by looking up
 * personalityId in the master data. GetPersonalityName builds on GetPersonality and turns a
 * missing personality into an empty string, so callers can show the name without checking for
 * null.
 */
#region

using Obtero.Common;
using Newtonsoft.Json;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class SkillBookSeriesData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// Backing field for id, filled through the JSON "id" property.
        /// </summary>
        private int _id;

        [JsonProperty("personality_id")]
        public int personalityId;

        [JsonProperty("player_type")]
        public Const.SkillPlayerType playerType;

        [JsonProperty("grade")]
        public int grade;

        [JsonProperty("name")]
        public string name;

        public SkillBookSeriesData()
        {
        }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }

        public PersonalityData GetPersonality()
        {
            return MasterDataManager.GetPersonalityData(personalityId);
        }

        public string GetPersonalityName()
        {
            PersonalityData personality = GetPersonality();
            if (personality != null)
            {
                return personality.name;
            }
            return string.Empty;
        }
    }
}
