using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Lineup and participation data for one player in a game.
	/// </summary>
	[Serializable]
	public class GamePlayerMinimumData : AbstractEntity
	{
		/// <summary>
		/// 打順を取得・設定します。
		/// </summary>
		/// <value>打順</value>
		[JsonProperty("order_number")]
		public int orderNumber;
		/// <summary>
		/// 守備位置を取得・設定します。
		/// </summary>
		///	<value>守備位置</value>
		[JsonProperty("position")]
		public int position;
		/// <summary>
		/// たかき声を受け取った回数を取得・設定します。
		/// </summary>
		/// <value>たかき声を受け取った回数</value>
		[JsonProperty("received_yell_count")]
		public int receivedYellCount;
		/// <summary>
		/// 試合に参加した局面を取得・設定します。
		/// </summary>
		/// <value>試合に参加した局面</value>
		[JsonProperty("participated_phase")]
		public int? participatedPhase;
		/// <summary>
		/// 試合に参加した時の守備位置を取得・設定します。
		/// </summary>
		/// <value>試合に参加した時の守備位置</value>
		[JsonProperty("participated_position")]
        public int? participatedPosition;
		/// <summary>
		/// 試合に参加した時の打順を取得・設定します。
		/// </summary>
		/// <value>試合に参加した時の打順</value>
		[JsonProperty("participated_order_number")]
        public int? participatedOrderNumber;
		/// <summary>
		/// 選手がアクティブかどうかのフラグを取得・設定します。
		/// </summary>
		/// <value>アクティブ</value>
		[JsonConverter(typeof(BoolConverter))]
		[JsonProperty("is_active")]
		public bool isActive;
		/// <summary>
		/// 試合に参加したかどうか
		/// </summary>
		/// <returns><c>true</c>, if participated was ised, <c>false</c> otherwise.</returns>
		public bool isParticipated()
		{
			// Both the position and the batting order must be set and non-zero; a value of 0
			// counts as not participated.
			return participatedPosition != null
				&& participatedPosition != 0
				&& participatedOrderNumber != null
				&& participatedOrderNumber != 0;
		}
	}
}
