/*
 * Response model for duel update info that adds a Merge step to the fields it inherits from
 * DuelUpdateInfoData.
 */
using System;
using Newtonsoft.Json;
using At.Pkgs.Logging;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class DuelUpdateInfoResponse : DuelUpdateInfoData
	{
		public DuelUpdateInfoResponse()
		{
		}

		/// <summary>
		/// Overwrites ten inherited fields with the values held by data, so later reads on this
		/// instance return data's values; a null data throws NullReferenceException at the first
		/// read.
		/// </summary>
		virtual public void Merge(DuelUpdateInfoData data)
		{
			this.previousDuelGame = data.previousDuelGame;
			this.nextDuelGame = data.nextDuelGame;
			this.reentryRequired = data.reentryRequired;
			this.hasUnreadTimeline = data.hasUnreadTimeline;
			this.duelPlayers = data.duelPlayers;
			this.userRivals = data.userRivals;
			this.userDuelActions = data.userDuelActions;
			this.teamEventDuelPoint = data.teamEventDuelPoint;
			this.teamEventCheers = data.teamEventCheers;
			this.teamEventFeverPoint = data.teamEventFeverPoint;
		}
	}
}
