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
	/// 練習レイドノック攻撃データ
	/// </summary>
	[Serializable]
	public partial class PracticeRaidKnockAttackData : AbstractEntity
	{

		/// <summary>
		/// ノック成功数
		/// </summary>
		[JsonProperty("success_count")]
		public Nullable<int> successCount;
	}
}
