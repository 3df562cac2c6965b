/*
 * Maps one row of the event asset bundle master, which links an event id to an asset bundle name
 * under an AssetBundleType. The id is kept in a private field behind a virtual property for the
 * IdentifiableEntity contract. The class holds no lookup logic; the type field only classifies
 * which bundle a row supplies for its event.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>イベントアセットバンドル紐づけマスタ</summary>
    [Serializable]
    public class EventAssetBundleBookData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// Backing store for id. It is 0 until deserialization or the setter assigns it.
        /// </summary>
        private int _id;
        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>アセットバンドルタイプ</summary>
        [JsonProperty("type")]
        public AssetBundleType type;

        /// <summary>アセットバンドル名</summary>
        [JsonProperty("assetbundle_name")]
        public string assetbundleName;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
#region enum

/// <summary>
///     アセットバンドルタイプ
///     Via EventAssetBundleBookData.type
/// </summary>
public enum AssetBundleType {
    /// <summary>
    /// Matched by integer against the JSON type field. A number not listed here still deserializes,
    /// as an unnamed AssetBundleType.
    /// </summary>
    ExperienceAndBattlePointUp          = 1001,
    RankImprovement                     = 2001,
    FishingBackground                   = 2002,
    FishingBoss                         = 2003,
    EventPageCutInBeforeStory           = 3001,
    EventPageCutInAfterStory            = 3002,
    GlobalNaviTeamEventCheerNotification    = 5000,
    GlobalNaviTeamEventCheer                = 5001,
    GlobalNaviEncountAndBattlePoint         = 5002,
    GlobalNaviRankImprovement               = 5003,
    GlobalNaviExperienceAndBattlePointUp    = 5004,
    GlobalNaviBossHuntingTime               = 5005,
    GlobalNaviCardEffectAndBattlePointUp    = 5006,
    GlobalNaviCardEffectAndBonusMeteorEncount   = 5007,
    GlobalNaviGoldHeartBonusStage           = 5008,
    GlobalNaviTeamEventFierceFighting       = 5009,

}
#endregion
    }
}
