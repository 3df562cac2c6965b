/*
 * Maps one supplementary explanation of an event, with a title, a text and an integer kind.
 * GetExplanationType turns that integer into the ExplanationType enum.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベント補足説明マスタ</summary>
    [Serializable]
    public class EventExplanationLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;
        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>補足説明種別（*1）</summary>
        [JsonProperty("explanation_type")]
        public int explanationType;

        /// <summary>タイトル</summary>
        [JsonProperty("title")]
        public string title;

        /// <summary>説明文</summary>
        [JsonProperty("explanation")]
        public string explanation;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
#region enum

/// <summary>
///     補足説明種別（*1）
///     Via EventExplanationLargeData.explanationType
/// </summary>
public enum ExplanationType {
    ItemList    = 2,
    Description = 3,
    AssetBundleView = 5,
    Ranking         = 6,
    TeamRanking     = 7,
    Teaser          = 8,

}
#endregion
#region extend

/// <summary>
/// This is a plain cast with no check. A stored value that is not listed, such as 4, comes back as
/// an unnamed ExplanationType instead of failing, so a switch over the result needs a default
/// branch.
/// </summary>
public ExplanationType GetExplanationType() {
    return (ExplanationType) explanationType;
}
#endregion
    }
}
