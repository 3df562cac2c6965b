/*
 * Holds the voting kickout nominees and condition info, finding nominees by their player's userId
 * and replacing or removing them in place.
 */
using UnityEngine;
using Obtero.Models.State;
using System.Collections.Generic;
using Obtero.Models.Data;

public class TeamVotingKickoutState : IBaseState, IExportable
{
	// Data
	public List<TeamVotingKickoutNomineeData> teamVotingKickoutNominees;
	public TeamVotingKickoutConditionInfoData teamVotingKickoutCondition;

	// Methods
	public TeamVotingKickoutNomineeData GetTeamVotingKickoutNominee(long userId)
	{
		if (teamVotingKickoutNominees == null) { return null; }
		return teamVotingKickoutNominees.Find(x => x.player.userId == userId);
	}

	/// <summary>
	/// Null data removes the matching nominee. An unmatched userId or a null list changes nothing.
	/// </summary>
	public void UpdateVotingKickoutNominee(long userId, TeamVotingKickoutNomineeData data)
	{
		if (teamVotingKickoutNominees == null) { return; }
		var index = teamVotingKickoutNominees.FindIndex(x => x.player.userId == userId);
		if (index != -1)
		{
			if (data != null)
			{
				teamVotingKickoutNominees[index] = data;
			}
			else
			{
				teamVotingKickoutNominees.RemoveAt(index);
			}
		}
	}
}
