/*
 * Pairs a practice ID with the player rank needed to unlock it, as one row read from JSON.
 * PracticeLargeData.GetPracticeUnlockCondition fetches such a row through MasterDataManager,
 * passing the practice's own id.
 */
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
	/// 練習解放条件データ一覧
	/// </summary>
	[Serializable]
	public partial class PracticeUnlockConditionData : AbstractEntity
			, IdentifiableEntity
	{
		private int _id;

		/// <summary>
		/// 練習ID
		/// </summary>
		[JsonProperty("practice_id")]
		public int practiceId;

		/// <summary>
		/// 必要ランク
		/// </summary>
		[JsonProperty("player_rank")]
		public int playerRank;

		/// <summary>
		/// id
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}
	}
}
