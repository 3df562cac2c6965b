/*
 * Holds one corps enemy of an event as read from JSON. It also gives access to the NPC master
 * record for its characterId, which is fetched from MasterDataManager on first use and cached in
 * _npcData.
 */
namespace Obtero.Models.Data
{
    using System;
    using Obtero.Common;
    using Newtonsoft.Json;

    [Serializable]
    public class CorpsEnemyData : AbstractEntity, IdentifiableEntity
    {
        public enum Status
        {
            Alive = 1,
            Destroyed = 2,
        }

        public enum Type
        {
            Normal = 1,
            Boss = 2,
        }

        private NpcData _npcData;

        private int _id;

        [JsonProperty("id")]
        public virtual int id { get { return this._id; } set { this._id = value; } }

        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("character_id")]
        public int characterId;
        [JsonProperty("character_type")]
        public int characterType;
        [JsonProperty("type")]
        public Type type;
        [JsonProperty("background")]
        public int background;

        /// <summary>
        /// Fetched on first read and then reused. If the lookup yields null, the next read tries
        /// again. The property is not serialized, so a deserialized copy starts uncached.
        /// </summary>
        [JsonIgnore]
        public NpcData npcData { get {
                if (this._npcData == null) {
                    this._npcData = MasterDataManager.GetNpc(characterId);
                }
                return this._npcData;
            } }

        /// <summary>
        /// Goes through npcData, so it triggers the lookup on first use and throws
        /// NullReferenceException when that lookup yields null.
        /// </summary>
        [JsonIgnore]
        public string name { get { return this.npcData.name; } }

        /// <summary>
        /// Only Type.Boss counts; Normal and any unnamed numeric type give false.
        /// </summary>
        public bool IsBoss ()
        {
            return this.type == Type.Boss;
        }

    }
}
