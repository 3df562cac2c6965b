/*
 * Story data for each step of the first-game tutorial, with every member filled from its own
 * snake_case JSON key. A member stays null when the server omits its key. Three members are marked
 * Obsolete, which brings a compile-time warning when code uses them, yet Json.NET still populates
 * them during deserialization.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class TutorialFirstGameStoryInfoData : AbstractEntity
    {
        /// <summary>
        /// はじめチュートリアル 舞台に立つ前演出データ
        /// </summary>
        [JsonProperty("first_game_town_before")]
        public StoryData firstGameTownBefore;

        /// <summary>
        /// はじめチュートリアル 舞台に立った後の演出データ
        /// </summary>
        [JsonProperty("first_game_town_after")]
        public StoryData firstGameTownAfter;

        /// <summary>
        /// はじめチュートリアル 出場選手決定後の演出データ
        /// </summary>
        [JsonProperty("first_game_decide_member_after")]
        public StoryData firstGameDecideMemberAfter;

        /// <summary>
        /// はじめチュートリアル 最初の回の演出データ
        /// </summary>
        [JsonProperty("first_game_dt_first")]
        public StoryData firstGameDTFirst;

        /// <summary>
        /// はじめチュートリアル 気合い発動前演出データ
        /// </summary>
        [JsonProperty("first_game_yell_before")]
        public StoryData firstGameYellBefore;

        /// <summary>
        /// はじめチュートリアル 気合い発動後演出データ
        /// </summary>
        [JsonProperty("first_game_yell_after")]
        public StoryData firstGameYellAfter;

        /// <summary>
        /// This field and the switch, skill-info and skill-use fields after it have no doc comment.
        /// Each maps one StoryData from the key in its attribute, and because the fields are public
        /// the JSON key, not the C# name, ties each one to its payload.
        /// </summary>
        [JsonProperty("first_game_switch_before")]
        public StoryData firstGameSwitchBefore;

        [JsonProperty("first_game_switch_after")]
        public StoryData firstGameSwitchAfter;

        [JsonProperty("first_game_skill_info_before")]
        public StoryData firstGameSkillInfoBefore;

        [JsonProperty("first_game_skill_info_detail")]
        public StoryData firstGameSkillInfoDetail;

        [JsonProperty("first_game_skill_info_after")]
        public StoryData firstGameSkillInfoAfter;

        [JsonProperty("first_game_skill_use_before")]
        public StoryData firstGameSkillUseBefore;

        [JsonProperty("first_game_skill_use_after")]
        public StoryData firstGameSkillUseAfter;

        [JsonProperty("first_game_skill_use_info")]
        public StoryData firstGameSkillUseInfo;

        /// <summary>
        /// はじめチュートリアル 
        /// スタートドラフト前演出データ
        /// </summary>
        [JsonProperty("first_game_pre_start_first_game")]
        public StoryData firstGamePreStartFirstGame;

        /// <summary>
        /// はじめチュートリアル 
        /// スタートドラフト完了演出データ
        /// </summary>
        [Obsolete]
        [JsonProperty("first_game_result_before")]
        public StoryData firstGameResultBefore;

        /// <summary>
        /// はじめチュートリアル 
        /// スタートドラフト完了演出データ
        /// </summary>
        [Obsolete]
        [JsonProperty("first_game_result_after")]
        public StoryData firstGameResultAfter;

        /// <summary>
        /// はじめチュートリアル 
        /// スキル選択演出データ
        /// </summary>
        [JsonProperty("first_game_skill_select")]
        public StoryData firstGameSkillSelect;

        /// <summary>
        /// Like the two result fields above, it is marked Obsolete, so references produce warnings.
        /// The first_game_after_ground key is still read into it.
        /// </summary>
        [Obsolete]
        [JsonProperty("first_game_after_ground")]
        public StoryData firstGameAfterGround;
    }
}
