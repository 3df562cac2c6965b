/*
 * Holds an integer border for a growth type and rank, keyed by an int id; all three values are
 * plain ints taken from the JSON.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class NeighborRankData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("growth_type")]
        public int growthType;

        [JsonProperty("rank")]
        public int rank;

        [JsonProperty("border")]
        public int border;

        #region 互換用
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion
    }
}
