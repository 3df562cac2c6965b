/*
 * JSON-mapped pickup board entry for a team: play style, talk type, appeal text, team and player
 * data, plus an isKeep flag that UpdateData leaves alone.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamPickupBoardDetailData: AbstractEntity {
		
		[JsonProperty("team_id")]
		public int teamId;
		
		[JsonProperty("play_style")]
		public UserAppealBoardLargeData.PlayStyle playStyle;
		
		[JsonProperty("talk_type")]
		public UserAppealBoardLargeData.TalkType talkType;
		
		[JsonProperty("appeal")]
		public string appeal;

		[JsonProperty("team")]
		public TeamLargeData team;
		
		[JsonProperty("player")]
		public AppealPlayerData player;
		
		/// アピールボードに乗るかどうか
		public bool isKeep{
			get;
			set;
		}
		/// 更新
		public void UpdateData(TeamPickupBoardDetailData data)
		{
			// An entry for a different team leaves this one unchanged; teamId and isKeep are never
			// copied.
			if(this.teamId == data.teamId)
			{
				this.playStyle = data.playStyle;
				this.talkType = data.talkType;
				this.appeal = data.appeal;
				this.team = data.team;
				this.player = data.player;
			}
		}

	}

}
