/*
 * Describes the text side of a mission content entry: a condition type, a title, and a link with
 * its label.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MissionContentLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        /// <summary>
        /// conditionType is kept as a plain int; cast it to this enum to compare. Values 1 to 3 map
        /// here, and 0, the value of a missing key, has no member.
        /// </summary>
        public enum ConditionType
        {
            Bool = 1,
            AddInt = 2,
            UpdateInt = 3,
        }

        [JsonProperty("condition_type")]
        public int conditionType;

        [JsonProperty("link")]
        public string link;

        [JsonProperty("link_label")]
        public string linkLabel;

        [JsonProperty("title")]
        public string title;

        #region 互換用
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion
    }
}
