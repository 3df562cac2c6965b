/*
 * Carries the attributes of a team battle square on top of SquareAttrsBase: event, per-team
 * scores, player and team, minigame type, background, difficulty and the stories shown before and
 * after the battle.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Beltelio;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Common;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamBattleSquareAttrsData : SquareAttrsBase
    {
        /// <summary>イベントID</summary>
        [JsonProperty("event_id") ] public int eventId;
        /// <summary>
        /// teamBattleScores is a list of plain ints and stays null when the payload omits it.
        /// </summary>
        [JsonProperty("team_battle_scores") ] public List<int> teamBattleScores;
        [JsonProperty("player") ] public PlayerLargeData player;
        [JsonProperty("team") ] public TeamMinimumData team;
        /// <summary>チーム戦ゲーム種別</summary>
        [JsonProperty("minigame_type")   ] public Const.MinigameType  minigameType;
        /// <summary>背景</summary>
        [JsonProperty("background") ] public int background;
        /// <summary>難易度種別</summary>
        [JsonProperty("difficulty_type")    ] public int difficultyType;
        
        /// <summary>
        /// 戦闘前のウンチク.
        /// </summary>
        [JsonProperty("start_story")    ] public StoryData startStory;

        /// <summary>
        /// 戦闘後のエピソード
        /// </summary>
        [JsonProperty("finish_story")  ] public StoryData finishStory;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamBattleSquareAttrsData() {}
        
        /// <summary>
        /// マージ
        /// </summary>
        public virtual void Merge(SquareAttrsBase data)
        {
            // Merge takes only stories from the other square; every field declared in this class
            // keeps its value.
            this.stories = data.stories;
        }
    }
}
