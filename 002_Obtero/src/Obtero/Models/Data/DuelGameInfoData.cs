/*
 * Holds the previous and next duel game summaries as received in JSON; each stays null when its
 * key is absent.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DuelGameInfoData : AbstractEntity
	{
		/// <summary>
		/// beforeの総力戦一覧
		/// </summary>
		[JsonProperty("previous_duel_game")]
		public DuelGameMinimumData previousDuelGame;

		/// <summary>
		/// afterの総力戦一覧
		/// </summary>
		[JsonProperty("next_duel_game")]
		public DuelGameMinimumData nextDuelGame;

		public DuelGameInfoData () : base()
		{
		}
	}
}
