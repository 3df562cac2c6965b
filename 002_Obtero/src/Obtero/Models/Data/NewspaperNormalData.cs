/*
 * Extends the minimum newspaper record with a league id and a thumbnail image name, both read from
 * JSON.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class NewspaperNormalData : NewspaperMinimumData {
        [JsonProperty("league_id")]
        public int leagueId;

        [JsonProperty("thumb_image_name")]
        public string thumbImageName;

        public NewspaperNormalData()
        {
        }

        /// <summary>
        /// Copies only imageName from the given data; leagueId and thumbImageName keep their
        /// current values, and a null argument throws.
        /// </summary>
        public virtual void Merge(NewspaperMinimumData data)
        {
            this.imageName = data.imageName;
        }
    }
}
