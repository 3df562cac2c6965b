/*
 * Header serif entry keyed by id, naming an npcId, a Type and the serif text, all read from JSON.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class HeaderSerifData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        [JsonProperty("npc_id")] public int npcId;

        /// <summary>
        /// No member has the value 0, so a missing type leaves the field at 0, which matches
        /// neither named member.
        /// </summary>
        [Serializable]
        public enum Type
        {
            LoginBonus = 1,
            Collection = 2,
        }

        [JsonProperty("type")] public HeaderSerifData.Type type;
        [JsonProperty("serif")] public string serif;
    }
}
