/*
 * Maps six JSON keys for the team-select part of the tutorial, from the rank-up step to joining a
 * team, onto StoryData fields, and only carries that data.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data {
  /// <summary>
  /// The key prepair_for_game must stay spelled as the JSON sends it, or prepairForGame stays at
  /// its default.
  /// </summary>
  [Serializable]
  public class TutorialTeamSelectStoryInfoData : AbstractEntity {

    // ランクアップ後
    [JsonProperty("rank_up_after")]
    public StoryData rankUpAfter;

    // 試合への準備を
    [JsonProperty("prepair_for_game")]
    public StoryData prepairForGame;

    // クエスト中にチーム編成
    [JsonProperty("quest_team_name")]
    public StoryData questTeamName;

    // クエスト中にチーム編成再び
    [JsonProperty("quest_team_name_again")]
    public StoryData questTeamNameAgain;

    // チーム加入確認前
    [JsonProperty("confirm_join_team")]
    public StoryData confirmJoinTeam;

    // チーム加入選択後
    [JsonProperty("join_team_after")]
    public StoryData joinTeamAfter;
  }
}
