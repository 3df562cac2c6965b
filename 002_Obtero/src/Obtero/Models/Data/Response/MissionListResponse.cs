namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>ミッション一覧取得API返却データ</summary>
    [Serializable]
    public class MissionListResponse : AbstractEntity
    {
        /// <summary>ミッション情報</summary>
        [JsonProperty("mission_list_info")]
        public List<MissionInfoData> missionListInfo;
        /// <summary>ユーザーのおつきあい一覧</summary>
        [JsonProperty("user_neighbors")]
        public List<UserNeighborLargeData> userNeighbors;
    }
}
