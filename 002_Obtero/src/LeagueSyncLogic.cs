using System.Collections.Generic;
using Obtero.Models.Data;

/// <summary>
/// Decides whether a player may move to a league: the rank must reach the league's minimum, a
/// player synced to a league above the target may not go, and a player whose total ability is
/// above what the target allows is warned that it will be synced down.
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

	static LeagueSyncLogic _instance;

	LeagueSyncLogic()
	{
	}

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
		where T : PlayerNormalData, LeagueSyncPlayerEntity, AbilityEntity
	{
		if (player.rank < league.minRank)
		{
			return LeagueChangeStatus.ErrorMinRank;
		}
		// 異動先よりも上位のリーグに統制中
		LeagueMinimumData syncedLeague = player.GetSyncedLeagueData();
		if (syncedLeague != null && IsUpperLeague(syncedLeague, league))
		{
			return LeagueChangeStatus.ErrorSyncedUpperLeague;
		}
		// 異動先の上限を超える能力は統制される (already synced to it: nothing changes)
		bool isSyncedToLeague = syncedLeague != null && syncedLeague.id == league.id;
		if (!isSyncedToLeague && player.GetTotalAbility() > league.GetPlayerMaxTotalAbility(player))
		{
			return LeagueChangeStatus.WarningSyncUpperLeague;
		}
		return LeagueChangeStatus.Success;
	}

	/// <summary>
	/// The leagues above toLeague whose limit is still below the player's total ability, lowest
	/// first: the ones the player's ability stays synced in when promoted from toLeague.
	/// </summary>
	public string[] GetBetweenSyncLeagueNameList<T>(T player, LeagueMinimumData toLeague)
		where T : PlayerNormalData, LeagueSyncPlayerEntity, AbilityEntity
	{
		var names = new List<string>();
		int totalAbility = player.GetTotalAbility();
		var visited = new HashSet<int>();
		for (LeagueMinimumData upper = toLeague.GetNextLeagueData(); upper != null && visited.Add(upper.id); upper = upper.GetNextLeagueData())
		{
			if (totalAbility <= upper.GetPlayerMaxTotalAbility(player))
			{
				break;
			}
			names.Add(upper.name);
		}
		return names.ToArray();
	}

	/// <summary>upper is reached from lower by following next leagues.</summary>
	static bool IsUpperLeague(LeagueMinimumData upper, LeagueMinimumData lower)
	{
		var visited = new HashSet<int>();
		for (LeagueMinimumData league = lower.GetNextLeagueData(); league != null && visited.Add(league.id); league = league.GetNextLeagueData())
		{
			if (league.id == upper.id)
			{
				return true;
			}
		}
		return false;
	}
}
