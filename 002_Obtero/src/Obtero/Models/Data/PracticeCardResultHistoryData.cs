#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

	/// <summary>
	/// 連続カード結果
	/// </summary>
	[Serializable]
	public partial class PracticeCardResultHistoryData : AbstractEntity
	{
		/// <summary>
		/// コネクションID
		/// </summary>
		[JsonProperty("connection_id")]
		public string connectionId;

		/// <summary>
		/// 結果
		/// </summary>
		[JsonProperty("result")]
		public System.Object result;
	}
}
