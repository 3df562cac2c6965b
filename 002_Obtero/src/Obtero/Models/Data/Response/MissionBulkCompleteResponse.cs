namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>ミッション達成 一括報酬受取API返却データ</summary>
    [Serializable] public class MissionBulkCompleteResponse : AbstractEntity
    {
        /// <summary>ミッション情報</summary>
        [JsonProperty("mission_info")]
        public MissionInfoData missionInfo;
        /// <summary>一覧情報の再取得フラグ</summary>
        [JsonConverter(typeof(BoolConverter))]
        [JsonProperty("is_mission_list_refetch")]
        public bool isMissionListRefetch;
    }
}
