namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data.Response;
	
	
	/// <summary>
	/// 状態の初期化データ
	/// </summary>
	public class StateInitialData : IExportable
	{
	}
}
