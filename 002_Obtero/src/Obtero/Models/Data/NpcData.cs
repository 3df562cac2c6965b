/*
 * Describes a non-player character read from JSON (id, name, figure) and lazily builds an
 * animation-data object bound to this instance.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class NpcData : AbstractEntity, IdentifiableEntity {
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

        [JsonProperty("figure")]
        public int figure;

        public NpcData()
        {
        }

        private NpcAvatarAnimationData _avatarAnimationData;

        /// <summary>
        /// Created on first read with this instance passed in, then the same object is returned on
        /// every later read.
        /// </summary>
        public NpcAvatarAnimationData avatarAnimationData {
            get
            {
                if (this._avatarAnimationData == null)
                {
                    this._avatarAnimationData = new NpcAvatarAnimationData(this);
                }
                return this._avatarAnimationData;
            }
        }

    }
}
