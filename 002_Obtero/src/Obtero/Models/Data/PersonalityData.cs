/*
 * Maps a personality master record, an id and a name, from the JSON keys "id" and "name"; the id
 * goes through a virtual property.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PersonalityData : AbstractEntity, IdentifiableEntity {
        [JsonProperty("id")]
        public virtual int id {
            get {
                return _id;
            }
            set
            {
                this._id = value;
            }
        }
        private int _id;

        [JsonProperty("name")]
        public string name;

        public PersonalityData()
        {
        }
    }
}
