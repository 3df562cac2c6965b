/*
 * Smallest form of a duel game: ids, NPC team level and status from JSON, with the schedule looked
 * up in master data by eventId and duelPhase. The time predicates compare phaseData.gamePlayAt
 * with DateTimeUtil.Now, and the completion checks add the status.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DuelGameMinimumData : AbstractEntity, IdentifiableEntity
	{
		public enum Status
		{
			None = 0,
			Ranking = 1,
			Win = 2,
			Lose = 3,
			Draw = 4,
			Suspend = 5,
		}

		private EventDuelPhaseLargeData _phaseData;
		
		[JsonIgnore]
		public EventDuelPhaseLargeData phaseData
		{
			get
			{
				// Cached on the first non-null lookup and not refreshed, so eventId and duelPhase
				// must be set before the first read; a null result is looked up again on the next
				// read.
				if (_phaseData == null)
				{
					_phaseData = Obtero.Common.MasterDataManager.GetDuelPhase(this.eventId, this.duelPhase);
				}
				return this._phaseData;
			}
		}

		/// <summary>
		/// イベントゲームID
		/// </summary>
		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>
		/// 総力戦回戦
		/// </summary>
		[JsonProperty("duel_phase")]
		public int duelPhase;

		[JsonIgnore]
		public int gameNumber
		{
			get
			{
				if (this.phaseData != null)
				{
					return this.phaseData.gameNumber;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// 敵チームのレベル
		/// </summary>
		[JsonProperty("npc_team_level")]
		public int? npcTeamLevel;

		/// <summary>
		///  状態
		///  
		///  None = 0, 
		///  Ranking = 1,
		///  Win = 2,
		/// 	Lose = 3,
		/// 	Draw = 4,
		/// 	Suspend = 5,
		/// 
		/// </summary>
		[JsonProperty("status")]
		public Status status;
		
		public bool IsBeforeStart ()
		{
			return !this.IsStarted () && 
				this.status == Status.None;
		}
		
		public bool IsStartCountDown ()
		{
			// True in the hour before gamePlayAt: for a 20:00 start, from just after 19:00 up to
			// 20:00.
			return !this.IsStarted () &&
				phaseData.gamePlayAt < Beltelio.Util.DateTimeUtil.Now.AddHours (1);
		}
		
		public bool IsStarted ()
		{
			return	this.phaseData.gamePlayAt < Beltelio.Util.DateTimeUtil.Now;
		}
		
		public bool IsShowable ()
		{
			return IsCompleted () && 
				this.status != Status.Suspend;
		}
		
		public bool IsCompleted ()
		{
			// Completed means started with a final status: Win, Lose, Draw or Suspend.
			return 	IsStarted () && 
				this.status != Status.None &&
				this.status != Status.Ranking;
		}
		
		public bool IsForcePlay ()
		{
			// Stays true for two and a half hours after gamePlayAt: a 20:00 Win counts as force
			// play up to 22:30 inclusive; a Suspend status never qualifies.
			return IsShowable () &&
				Beltelio.Util.DateTimeUtil.Now <= phaseData.gamePlayAt.AddHours (2.5);
		}

		public DuelGameMinimumData () : base ()
		{
		}

		public int GetCountDownTime ()
		{
			// Returns the minutes part of the remaining TimeSpan, not its total: a start 1 hour 5
			// minutes away gives 5.
			return (playAt - DateTimeUtil.Now).Minutes;
		}

		public string GetPlayAtText ()
		{
			// Zero-padded 24-hour time, e.g. 9:05 gives 09:05.
			return string.Format ("{0:00}:{1:00}", playAt.Hour, playAt.Minute);
		}

		[JsonProperty("id")]
		public virtual int id
		{ 
			get; 
			set;
		}

		public DateTime playAt
		{
			get
			{
				return this.phaseData.gamePlayAt;
			}
		}
	}
}
