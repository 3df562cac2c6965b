/*
 * Maps a user's relation with one neighbor and loads the neighbor's master record on demand. For
 * IReadControllable it exports under a fixed key. Its identity is the neighbor's npcId, not this
 * record's id.
 */
using System;
using Beltelio.Util;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserNeighborLargeData : AbstractEntity, IdentifiableEntity, IReadControllable
    {
        private int _id;

        public UserNeighborLargeData()
        {
        }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }
        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("neighbor_id")]
        public int neighborId;

        [JsonProperty("rank")]
        public int rank;

        [JsonProperty("experience_point")]
        public int experiencePoint;
        
        private NeighborLargeData _neighbor;

        /// <summary>
        /// Loaded from MasterDataManager and cached. A null result is not stored, so the lookup
        /// repeats on the next read; identity then dereferences that null.
        /// </summary>
        public NeighborLargeData neighbor
        {
            get
            {
                if (_neighbor == null)
                {
                    _neighbor = MasterDataManager.GetNeighbor(neighborId);
                }

                return _neighbor;
            }
        }


        #region IReadControllableEntity

        public string exportKey => "missionNeighborData";
        public int identity => neighbor.npcId;

        #endregion
    }
}
