/*
 * Adds run totals and a displayed result band to the minimum duel data. Merge copies the five
 * inherited fields from a minimum record and leaves run, npcRun and runDifferenceStatus unchanged.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DuelGameNormalData : DuelGameMinimumData
	{
		/// <summary>
		/// Values start at 1, so a missing run_difference_status key leaves the field at 0, which
		/// matches no member.
		/// </summary>
		public enum RunDifferenceStatus
		{
			Lose = 1,
			CloseLose = 2,
			Draw = 3,
			CloseWin = 4,
			Win = 5,
		}
		
		[JsonProperty("run")]
		public int? run;
		
		[JsonProperty("npc_run")]
		public int? npcRun;

		/// <summary>
		///  見た目判定
		///  
		/// 	Lose = 1,
		/// 	CloseLose = 2,
		/// 	Draw = 3,
		/// 	CloseWin = 4,
		/// 	Win = 5,
		/// 
		/// </summary>
		[JsonProperty("run_difference_status")]
		public RunDifferenceStatus runDifferenceStatus;

		public DuelGameNormalData () : base ()
		{

		}

		public virtual void Merge (DuelGameMinimumData data)
		{
			this.id = data.id;
			this.eventId = data.eventId;
			this.duelPhase = data.duelPhase;
			this.npcTeamLevel = data.npcTeamLevel;
			this.status = data.status;
		}
	}
}
