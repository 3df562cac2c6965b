/*
 * Extends the team mini-game info with dungeon data: the run token, highest enterable floor,
 * per-floor battle data and battle count, boss story, floor rankings before and after, and team
 * fever before.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

public class DungeonInfo : MiniGameTeamInfo
{
	public string dungeonToken {get; set;}
	public int canEnterMaxFloor {get; set;}

	public List<DungeonBattleData> floorBattleDatas { get; set; }
	public int totalBattleNumber { get; set; }
	public StoryData bossBattleStory { get; set; }

	public EventUserRankingLargeData beforeFloorRanking { get; set; }
	public EventUserRankingLargeData afterFloorRanking { get; set; }

	public TeamEventFeverPointDetailData beforeTeamFever { get; set; }
}
