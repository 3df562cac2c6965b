/*
 * Holds the data for one cycling run and its outcome: ability point bonus, per-terrain results,
 * acquired items, collision penalty ratios, rankings and event points, and story or practice
 * unlocks. Members marked JsonIgnore stay out of JSON serialization; the rest round-trip. Getters
 * derive the two penalty ratios, the unlocked practice count and the first story line.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data;

public class CyclingInfo {

	public int additionalAbilityPoint { get; set; }

	[JsonIgnore]
	public List<CyclingTerrainResultData> resultDatas;

	[JsonIgnore]
	public List<int> acquireItems = new List<int>();

	public int isPerfectRun;

	/// <summary>
	/// Index 0 is the obstacle ratio and index 1 the bike ratio; the list starts empty, so the
	/// getters below throw until both entries exist.
	/// </summary>
	public List<float> collisionPenaltyRatios = new List<float>();
	[JsonIgnore]
	public float obstaclePenaltyRatio { get { return collisionPenaltyRatios [0]; } }
	[JsonIgnore]
	public float bikePenaltyRatio { get { return collisionPenaltyRatios [1]; } }

    public EventUserRankingLargeData userRanking { get; set; }
    public UserEventCutiePointLargeData userEventCutiePoint { get; set; }
    public UserEventPointWithIncentiveLevelData userEventPointWithIncentiveLevel { get; set; }
    public EventCutieUserRankingLargeData cutieUserRanking { get; set; }

    [JsonIgnore]
    public int hasReceiveIncentive { get; set; }

    [JsonIgnore]
    public StoryData completeStory { get; set; }

    [JsonIgnore]
    public StoryData unlockStory { get; set; }

    [JsonIgnore]
    public int unlockedPracticeCount {
        get {
            return this.eventUnlockPractices != null ? eventUnlockPractices.Count : 0;
        }
    }

    [JsonIgnore]
    public List<PracticeLargeData> eventUnlockPractices { get; set; }

    /// <summary>
    /// First line of the completed story, or null when there is no story or it has no lines.
    /// </summary>
    [JsonIgnore]
    public StorySerifLargeData completeStorySerif {
        get {
            if(this.completeStory != null 
                && this.completeStory.storySerifs != null 
                && this.completeStory.storySerifs.Count > 0) {
                return this.completeStory.storySerifs[0];
            }
            return null;
        }
    }
}
