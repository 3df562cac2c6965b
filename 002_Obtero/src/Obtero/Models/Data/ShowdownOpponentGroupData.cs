using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>The rival team met in a showdown and its players and npcs.</summary>
	[Serializable]
	public class ShowdownOpponentGroupData : AbstractEntity
	{
		[JsonProperty("opponent_team")]
		public TeamMinimumData opponentTeam;

		[JsonProperty("opponents")]
		public List<ShowdownOpponentData> opponents;

		[JsonProperty("npc_opponents")]
		public List<ShowdownNpcOpponentData> npcOpponents;

		[JsonProperty("time_attack_expired_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime timeAttackExpiredAt;

		[JsonProperty("win_bp_bonus")]
		public long winBpBonus;

		[JsonProperty("time_attack_win_bp_bonus")]
		public long timeAttackWinBpBonus;

		/// <summary>The battle points for beating the whole group, more within the time attack.</summary>
		public long GetWinBpBonus(bool isClearTimeAttack)
		{
			return isClearTimeAttack ? timeAttackWinBpBonus : winBpBonus;
		}

		/// <summary>Every player and npc of the group is knocked down.</summary>
		public bool IsAllDetroyed()
		{
			if (opponents != null && opponents.Exists(o => o.remainLife > 0)) {
				return false;
			}
			if (npcOpponents != null && npcOpponents.Exists(o => o.remainLife > 0)) {
				return false;
			}
			return true;
		}
	}
}
