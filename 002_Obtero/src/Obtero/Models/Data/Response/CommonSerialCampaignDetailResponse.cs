using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	/// <summary>
	/// 共通シリアルキャンペーンのデータを取得完了時に返却するレスポンスです。
	/// </summary>
	[System.Serializable]
	public class CommonSerialCampaignDetailResponse : AbstractEntity
	{

		/// <summary>
		/// 共通シリアルキャンペーンデータです。
		/// </summary>
		[JsonProperty("common_serial_campaign")]
		public CommonSerialCampaignData commonSerialCampaign;
	}

}
