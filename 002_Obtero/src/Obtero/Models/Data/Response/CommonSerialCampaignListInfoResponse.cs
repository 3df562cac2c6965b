using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{

    /// <summary>
    /// データ一覧取得完了時に返却するレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CommonSerialCampaignListInfoResponse : AbstractEntity
    {

        /// <summary>
        /// 進行中の共通シリアルキャンペーン一覧です。
        /// </summary>
        [JsonProperty("common_serial_campaigns")]
        public List<CommonSerialCampaignData> commonSerialCampaigns;

    }

}
