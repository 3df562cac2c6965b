/*
 * Holds the team kickout nominees and an accept count, finding nominees by nomination id and
 * updating or removing them in place.
 */
using UnityEngine;
using Obtero.Models.State;
using System.Collections.Generic;
using Obtero.Models.Data;

public class TeamKickoutState : IBaseState, IExportable
{
	// Data
	public int totalAcceptCount;
	public List<TeamKickoutNomineeData> teamKickoutNominees;

	// Methods
	public TeamKickoutNomineeData GetTeamKickoutNominee(int teamKickoutNominationId)
	{
		if (teamKickoutNominees == null) { return null; }
		return teamKickoutNominees.Find(x => x.teamKickoutNominationId == teamKickoutNominationId);
	}

	/// <summary>
	/// Null data removes the matching nominee. An unknown id or a null list leaves everything
	/// unchanged.
	/// </summary>
	public void UpdateKickoutNominee(int teamKickoutNominationId, TeamKickoutNomineeData data)
	{
		if (teamKickoutNominees == null) { return; }
		var index = teamKickoutNominees.FindIndex(x => x.teamKickoutNominationId == teamKickoutNominationId);
		if (index != -1)
		{
			if (data != null)
			{
				teamKickoutNominees[index] = data;
			}
			else
			{
				teamKickoutNominees.RemoveAt(index);
			}
		}
	}
}
