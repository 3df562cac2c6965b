using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;

/// <summary>
/// Whether a player may move to a league. Leagues stand in a line, each naming the one above it
/// (nextLeagueId). A player below the league's minimum rank may not. A player synced to a league
/// (abilities held to its cap) may not move below it, and moving above it syncs the player on to
/// the leagues on the way, which the player is warned of first.
/// </summary>
public class LeagueSyncLogic
{
	public enum LeagueChangeStatus
	{
		Success,
		WarningSyncUpperLeague,
		ErrorMinRank,
		ErrorSyncedUpperLeague,
	}

	private static LeagueSyncLogic _instance;

	public static LeagueSyncLogic Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LeagueSyncLogic();
			}
			return _instance;
		}
	}

	public LeagueChangeStatus GetLeagueChangeStatus<T>(T player, LeagueMinimumData league)
		where T : PlayerNormalData, LeagueSyncPlayerEntity
	{
		if (player.rank < league.minRank)
		{
			return LeagueChangeStatus.ErrorMinRank;
		}
		LeagueMinimumData synced = player.GetSyncedLeagueData();
		if (synced == null || synced.id == league.id)
		{
			return LeagueChangeStatus.Success;
		}
		if (GetLeaguesAbove(synced, league) != null)
		{
			return LeagueChangeStatus.WarningSyncUpperLeague;
		}
		if (GetLeaguesAbove(league, synced) != null)
		{
			return LeagueChangeStatus.ErrorSyncedUpperLeague;
		}
		return LeagueChangeStatus.Success;
	}

	/// <summary>
	/// The names of the leagues above the player's synced league, up to and with the given one,
	/// lowest first; empty when the given league is not above it.
	/// </summary>
	public string[] GetBetweenSyncLeagueNameList<T>(T player, LeagueMinimumData league)
		where T : PlayerNormalData, LeagueSyncPlayerEntity
	{
		var names = new List<string>();
		LeagueMinimumData synced = player.GetSyncedLeagueData();
		if (synced == null)
		{
			return names.ToArray();
		}
		List<LeagueMinimumData> above = GetLeaguesAbove(synced, league);
		if (above != null)
		{
			foreach (LeagueMinimumData passed in above)
			{
				names.Add(passed.name);
			}
		}
		return names.ToArray();
	}

	/// <summary>
	/// The leagues from the one above from up to and with to, when to lies above from; else null.
	/// </summary>
	private static List<LeagueMinimumData> GetLeaguesAbove(LeagueMinimumData from, LeagueMinimumData to)
	{
		var leagues = new List<LeagueMinimumData>();
		LeagueMinimumData current = from.GetNextLeagueData();
		// The count bounds the walk should the data ever make a circle.
		for (int i = 0; current != null && i <= MasterDataManager.leagues.Count; ++i)
		{
			leagues.Add(current);
			if (current.id == to.id)
			{
				return leagues;
			}
			current = current.GetNextLeagueData();
		}
		return null;
	}
}
