/*
 * Holds only the user event fever point detail that comes back when a meteor boss run starts.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorBossStartResponse : AbstractEntity
    {
        public MeteorBossStartResponse() {}

        /// <summary>ユーザーイベントFP情報</summary>
        [JsonProperty("user_event_fever_point")]
        public UserEventFeverPointDetailData userEventFeverPoint;
    }
}
