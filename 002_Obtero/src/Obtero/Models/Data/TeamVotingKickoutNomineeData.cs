/*
 * A nominee in a team kickout vote. It carries the player, the remaining acceptances, the
 * nominee's last access time, and whether the current user has already voted.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamVotingKickoutNomineeData : AbstractEntity
	{
		/// <summary>
		/// プレイヤー情報
		/// </summary>
		[JsonProperty("player")]
		public TeamMemberRequestPlayerData player;
		
		/// <summary>
		/// 残り条件情報
		/// </summary>
		[JsonProperty("remain_accept_info")]
		public TeamVotingKickoutRemainAcceptData remainAcceptInfo;
		
		/// <summary>
		/// 投票対象者の最終アクセス日時
		/// </summary>
		[JsonProperty("last_accessed_at")]
		[JsonConverter(typeof(Models.Data.Response.DateTimeConverter))]
		public DateTime lastAccessedAt;

		/// <summary>
		/// 現在ログインしてるユーザーが投票済みかどうか
		/// </summary>
		[JsonProperty("has_accepted")]
		[JsonConverter(typeof(Models.Data.Response.BoolConverter))]
		public bool hasAccepted;
	}
}
