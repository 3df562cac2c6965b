using Obtero.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Full inning data; on top of the minimum inning fields it adds the scorebooks and the
	/// fielders' player IDs.
	/// </summary>
	[Serializable]
	public class GameInningData : GameInningMinimumData
	{
		/// <summary>
		/// <para>スコアボードデータを取得・設定します。</para>
		/// </summary>
		/// <value>スコアボードデータ</value>
		[JsonProperty("scorebooks")]
		public List<ScorebookData> scorebooks;

		/// <summary>
		/// 守備側のプレイヤーID一覧を取得・設定します。
		/// </summary>
		/// <value>守備側のプレイヤーID一覧</value>
		[JsonProperty("fielder_player_ids")]
		public List<long> fielderPlayerIds;

		/// <summary>
		/// <para>攻守を取得します。</para>
		/// </summary>
		/// <value>攻守</value>
		[JsonIgnore]
        public Const.GameInningType gameInningType { get { return (Const.GameInningType)inningType; } }

		/// <summary>
		/// 指定したプレイヤーが守備側に存在するか返します。
		/// </summary>
		/// <returns><c>true</c>, if fielding player was ised, <c>false</c> otherwise.</returns>
		/// <param name="playerId">プレイヤーID</param>
		public bool IsFieldingPlayer(long playerId)
		{
			// Throws if fielderPlayerIds was not present in the JSON and stayed null; an empty
			// list returns false.
			foreach (var id in fielderPlayerIds)
			{
				if (playerId == id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies only the three minimum fields, so scorebooks and fielderPlayerIds are kept when a
		/// lighter update arrives.
		/// </summary>
		public virtual void Merge(GameInningMinimumData data)
		{
			this.inning = data.inning;
			this.inningType = data.inningType;
			this.runs = data.runs;
		}

		#region [コンストラクタ]

		public GameInningData() : base()
		{
		}

		#endregion
	}
}
