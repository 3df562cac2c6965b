/*
 * Extends a daily point entry with the member's rank inside the team and the player's data.
 */
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserEventDailyPointTeamData : UserEventDailyPointLargeData
	{
		[JsonProperty("member_rank")]
		public int memberRank;
		[JsonProperty("player")]
		public PlayerNormalData player;

		public UserEventDailyPointTeamData() { }

		/// <summary>
		/// Copies every base field and leaves memberRank and player unchanged.
		/// </summary>
		public virtual void Merge(UserEventDailyPointLargeData data) {
            id = data.id;
            type = data.type;
            eventId = data.eventId;
            userId = data.userId;
            teamId = data.teamId;
            point = data.point;
            phase = data.phase;
            rank = data.rank;
		}
    }
}
