/*
 * A detailed scout record. It adds the scouted player, the scouting team and a cheer message to
 * the scout fields, and Merge copies those scout fields from a TeamScoutLargeData.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamScoutDetailData : TeamScoutLargeData
	{

		/// <summary>
		/// 自分の育てた選手情報
		/// </summary>
		[JsonProperty("player")]
		public AppealPlayerData player;

		/// <summary>
		/// チーム情報
		/// </summary>
		[JsonProperty("team")]
		public TeamLargeData team;

		/// <summary>
		/// 応援メッセージ
		/// </summary>
		[JsonProperty("message")]
		public string message;

		/// <summary>
		/// Copies the id, the timestamps and the three reference ids from data. player, team and
		/// message keep their current values.
		/// </summary>
		public virtual void Merge(TeamScoutLargeData data)
		{
			id = data.id;
			createdAt = data.createdAt;
			updatedAt = data.updatedAt;
			teamId = data.teamId;
			userId = data.userId;
			userAppealBoardId = data.userAppealBoardId;
		}

	}
}
