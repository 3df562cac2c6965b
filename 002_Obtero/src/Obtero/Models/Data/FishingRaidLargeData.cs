/*
 * Master record for one raid of a fishing event, read from JSON by its snake_case keys. Besides
 * the name, it holds the number of attacks, the physical the raid needs and the damage table. A
 * die showing 4 reads damages[3]. The id is a virtual property over _id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>釣りイベントのレイドのマスタ</summary>
    [Serializable]
    public class FishingRaidLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>名前</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>攻撃回数</summary>
        [JsonProperty("attack_count")]
        public int attackCount;

        /// <summary>必要体力</summary>
        [JsonProperty("necessary_physical")]
        public int necessaryPhysical;

        /// <summary>サイコロの目ごとのダメージ（目 1 が先頭）</summary>
        [JsonProperty("damages")]
        public List<int> damages;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
