/*
 * Extends the previous and next duel summaries with the current event id, fever stage name and
 * points, and the count of allied players. Merge copies only the two inherited summaries from a
 * DuelGameInfoData and leaves the practice fields unchanged.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DuelPracticeInfoData : DuelGameInfoData
	{
		/// <summary>
		/// 自分が今いる総力戦ページのイベントID
		/// </summary>
		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>
		/// EVパネルのフィーバーレベルの名前
		/// </summary>
		[JsonProperty("fever_stage_name")]
		public string feverStageName;

		/// <summary>
		/// チームイベントのEVパネルのフィーバー
		/// </summary>
		[JsonProperty("team_event_fever_point")]
		public TeamEventFeverPointDetailData teamEventFeverPoint;

		/// <summary>
		/// 現在の味方プレイヤー数
		/// </summary>
		[JsonProperty("current_ally_player_num")]
		public int currentAllyPlayerNum;

		public DuelPracticeInfoData () : base()
		{
		}

		public virtual void Merge (DuelGameInfoData data)
		{
			this.previousDuelGame = data.previousDuelGame;
			this.nextDuelGame = data.nextDuelGame;
		}
	}
}
