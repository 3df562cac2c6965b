using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	/// <summary>
	/// シリアルコードの利用完了時に返却するレスポンスです。
	/// </summary>
	[System.Serializable]
	public class CommonSerialCampaignUseSerialResponse : AbstractEntity
	{
	}
}
