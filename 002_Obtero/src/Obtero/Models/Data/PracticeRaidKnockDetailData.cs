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
	/// 練習レイドノック詳細データ
	/// </summary>
	[Serializable]
	public partial class PracticeRaidKnockDetailData : AbstractEntity
	{

		/// <summary>
		/// 成否確率調整
		/// </summary>
		[JsonProperty("adjust_percentage")]
		public Nullable<int> adjustPercentage;
	}
}
