namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>注文の願い事チームメンバー一覧API返却データ</summary>
    [Serializable] public class OrderWishTeamMemberListResponse : AbstractEntity
    {
        /// <summary>メンバー情報</summary>
        [JsonProperty("members")]
        public List<TeamMemberOrderWishData> members;
    }
}
