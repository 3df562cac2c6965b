/*
 * Holds a spot record from JSON with its id, the league it belongs to and a total count. id is
 * exposed through a virtual property backed by a private field.
 */
#region

using Newtonsoft.Json;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class SpotData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("league_id")]
        public int leagueId;

        [JsonProperty("total_num")]
        public int totalNum;

        public SpotData()
        {
        }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
