/*
 * Describes one mission: its content id, neighbor id, rank, difficulty, threshold, experience
 * points and available count. Two navigation properties resolve the content id and neighbor id
 * through MasterDataManager on first read and keep the results on the instance.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MissionLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("mission_content_id")]
        public int missionContentId;

        [JsonProperty("neighbor_id")]
        public int neighborId;

        [JsonProperty("rank")]
        public int rank;

        [JsonProperty("difficulty")]
        public int difficulty;

        [JsonProperty("threshold")]
        public int threshold;

        [JsonProperty("experience_point")]
        public int experiencePoint;

        [JsonProperty("available_count")]
        public int availableCount;

        #region 互換用
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        #region Nav
        private MissionContentLargeData _missionContent;
        public MissionContentLargeData missionContent {
            get {
                // The lookup runs only while the cache is null, so a null result is fetched again
                // on the next read, and a later change to missionContentId has no effect once a
                // value is cached.
                if (_missionContent == null) {
                    _missionContent = MasterDataManager.GetMissionContent(missionContentId);
                }
                return _missionContent;
            }
        }

        private NeighborLargeData _neighbor;
        public NeighborLargeData neighbor {
            get {
                // Follows the same lazy rule as missionContent, keyed by neighborId.
                if (_neighbor == null) {
                    _neighbor = MasterDataManager.GetNeighbor(neighborId);
                }
                return _neighbor;
            }
        }
        #endregion
    }
}
