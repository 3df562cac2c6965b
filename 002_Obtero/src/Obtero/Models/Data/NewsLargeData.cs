/*
 * Adds the news body text to the minimal news record and can copy that record's members from
 * another instance.
 */
using System;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class NewsLargeData : NewsMinimumData
    {
        [JsonProperty("body")]
        public string body;

        /// <summary>
        /// Copies the listed NewsMinimumData members from data and leaves body untouched, so a
        /// merged instance keeps its own body text.
        /// </summary>
        public virtual void Merge(NewsMinimumData data)
        {
            this.id = data.id;
            this.title = data.title;
            this.displayedAt = data.displayedAt;
            this.characterType = data.characterType;
            this.characterId = data.characterId;
            this.viewType = data.viewType;
            this.imageName = data.imageName;
            this.label = data.label;
        }
    }
}
