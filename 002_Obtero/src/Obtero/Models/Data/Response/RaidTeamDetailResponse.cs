/*
 * Holds a team raid's detail: its state, attacked players, combo ratio, cheers and ticket as
 * fields. User raid, user event points and user ranking sit behind virtual properties over private
 * fields. Those are the same three keys that RaidUserResponseBase maps as plain fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidTeamDetailResponse : AbstractEntity
    {
		[JsonProperty("team_multi_raid")]
        public TeamMultiRaidLargeData teamMultiRaid;
		[JsonProperty("attacked_players")]
        public List<TeamMultiRaidAttackedPlayerData> attackedPlayers;
		/// <summary>
		/// A float rather than a nullable, so a missing combo_ratio reads as 0, not null.
		/// </summary>
		[JsonProperty("combo_ratio")]
        public float comboRatio;
		[JsonProperty("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;
		[JsonProperty("team_multi_raid_ticket")]
        public TeamMultiRaidTicketData teamMultiRaidTicket;

		#region Transient
		private UserRaidLargeData _userRaid;
		private List<UserEventPointLargeData> _userEventPoints;
		private EventUserRankingLargeData _eventUserRanking;
		#endregion

		/// <summary>
		/// Virtual so a subclass can override access. By default the getter returns exactly what
		/// the setter stored.
		/// </summary>
		[JsonProperty("user_raid")]
		public virtual UserRaidLargeData userRaid {
			get { return _userRaid; }
			set { _userRaid = value; }
		}
		[JsonProperty("user_event_points")]
		public virtual List<UserEventPointLargeData> userEventPoints {
			get { return _userEventPoints; }
			set { _userEventPoints = value; }
		}
		[JsonProperty("event_user_ranking")]
		public virtual EventUserRankingLargeData eventUserRanking {
			get { return _eventUserRanking; }
			set { _eventUserRanking = value; }
		}
    }
    
}
