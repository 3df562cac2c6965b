/*
 * Full duel game detail: the normal duel data plus panels, both teams' player lists, score and
 * ranks, all deserialized from JSON. The nullable ints stay null when the server omits them.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 	総力戦詳細
	/// </summary>
	[Serializable]
	public class DuelGameLargeData : DuelGameNormalData
	{
		/// <summary>
		/// 	総力戦パネル一覧
		/// </summary>
		[JsonProperty("panels")]
		public List<DuelGamePanelData> panels;

		/// <summary>
		/// 	チームのプレイヤー一覧
		/// </summary>
		[JsonProperty("team_players")]
		public List<DuelGamePlayerData> teamPlayers;

		/// <summary>
		/// 	Npcチームのプレイヤー一覧
		/// </summary>
		[JsonProperty("npc_players")]
		public List<DuelGamePlayerNpcData> npcPlayers;

		/// <summary>
		/// 	スコア
		/// </summary>
		[JsonProperty("duel_game_score")]
		public int? duelGameScore;

		/// <summary>
		/// 	AfterのNpcチームのレベル
		/// </summary>
		[JsonProperty("after_npc_team_level")]
		public int? afterNpcTeamLevel;

		/// <summary>
		/// 	総力戦前の自分のチームのランキング
		/// </summary>
		[JsonProperty("previous_rank")]
		public int? previousRank;

		/// <summary>
		/// 	自分のチームのランキング
		/// </summary>
		[JsonProperty("rank")]
		public int? rank;

		public DuelGameLargeData () : base()
		{
		}

		/// <summary>
		/// Copies the fields inherited from a DuelGameNormalData, including its run results;
		/// panels, player lists, score and ranks keep their values, so applying a normal record
		/// does not clear the detail.
		/// </summary>
		public virtual void Merge (DuelGameNormalData data)
		{
			this.id = data.id;
			this.eventId = data.eventId;
			this.duelPhase = data.duelPhase;
			this.npcTeamLevel = data.npcTeamLevel;
			this.status = data.status;
			this.run = data.run;
			this.npcRun = data.npcRun;
			this.runDifferenceStatus = data.runDifferenceStatus;
		}
	}
}
