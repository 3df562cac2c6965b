/*
 * Duel summaries returned with results: flags for re-entry and unread timeline read through
 * BoolConverter, plus duel players, rivals, actions, duel points, cheers and fever points. Merge
 * copies only previousDuelGame and nextDuelGame.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 	勝敗を含む総力戦一覧
	/// </summary>
	[Serializable]
	public class DuelUpdateInfoData : DuelGameInfoData
	{
		/// <summary>
		/// 	総力戦再入場が必要かどうか
		/// </summary>
		[JsonConverter (typeof(BoolConverter))]
		[JsonProperty("reentry_required")]
		public bool reentryRequired;

		/// <summary>
		/// 	メール齋内に未確認のタイムラインがあるかどうか
		/// </summary>
		[JsonConverter (typeof(BoolConverter))]
		[JsonProperty("has_unread_timeline")]
		public bool hasUnreadTimeline;

		/// <summary>
		/// This list and the records below stay null when their keys are absent from the JSON, so
		/// readers must handle null.
		/// </summary>
		[JsonProperty("duel_players")]
		public List<DuelPlayerData> duelPlayers;

		[JsonProperty("user_rivals")]
		public List<UserRivalData> userRivals;

		[JsonProperty("user_duel_actions")]
		public List<UserDuelActionData> userDuelActions;

		[JsonProperty("team_event_duel_point")]
		public TeamEventDuelPointLargeData teamEventDuelPoint;

		[JsonProperty("team_event_cheers")]
		public List<TeamEventCheerDetailData> teamEventCheers;

		[JsonProperty("team_event_fever_point")]
		public TeamEventFeverPointDetailData teamEventFeverPoint;
		
		public DuelUpdateInfoData () : base()
		{
		}

		public virtual void Merge (DuelGameInfoData data)
		{
			this.previousDuelGame = data.previousDuelGame;
			this.nextDuelGame = data.nextDuelGame;
		}
	}
}
