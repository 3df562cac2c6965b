using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 始まりチュートリアル代替データ
	/// </summary>
	[Serializable]
	public class TutorialFirstGameStoryInfoAltData : AbstractEntity
	{
		/// <summary>
		/// 始まりチュートリアル 舞台に立つ前演出データ
		/// </summary>
		[JsonProperty("game_town_before")]
		public StoryData gameTownBefore;

		/// <summary>
		/// 始まりチュートリアル 舞台に立った後の演出データ
		/// </summary>
		[JsonProperty("game_town_after")]
		public StoryData gameTownAfter;

		/// <summary>
		/// 始まりチュートリアル　出場選手決定した後の演出データ
		/// </summary>
		[JsonProperty("game_decide_member_after")]
		public StoryData gameDecideMemberAfter;

		/// <summary>
		/// 二局目演出
		/// </summary>
		[JsonProperty("game_phase_two_introduction")]
		public StoryData gamePhaseTwoIntroduction;

		/// <summary>
		/// 装備説明の演出
		/// </summary>
		[JsonProperty("game_phase_two_equip")]
		public StoryData gamePhaseTwoEquip;

		/// <summary>
		/// 装備を着用する前の演出
		/// </summary>
		[JsonProperty("game_phase_two_equip_before")]
		public StoryData gamePhaseTwoEquipBefore;

		/// <summary>
		/// 装備を着用した後の演出
		/// </summary>
		[JsonProperty("game_phase_two_equip_after")]
		public StoryData gamePhaseTwoEquipAfter;

		/// <summary>
		/// 変化球を投げる前の演出
		/// </summary>
		[JsonProperty("game_phase_two_skill_before")]
		public StoryData gamePhaseTwoSkillBefore;

		/// <summary>
		/// 変化球を投げた後の演出
		/// </summary>
		[JsonProperty("game_phase_two_skill_after")]
		public StoryData gamePhaseTwoSkillAfter;

		/// <summary>
		/// 三局目演出
		/// </summary>
		[JsonProperty("game_phase_three_introduction")]
		public StoryData gamePhaseThreeIntroduction;

		/// <summary>
		/// 気合い発動前の演出
		/// </summary>
		[JsonProperty("game_phase_three_yell_before")]
		public StoryData gamePhaseThreeYellBefore;

		/// <summary>
		/// 気合い発動後の演出
		/// </summary>
		[JsonProperty("game_phase_three_yell_after")]
		public StoryData gamePhaseThreeYellAfter;

		/// <summary>
		/// 四局目演出
		/// </summary>
		[JsonProperty("game_phase_four_introduction")]
		public StoryData gamePhaseFourIntroduction;

		/// <summary>
		/// 四局目終了した後の演出
		/// </summary>
		[JsonProperty("game_phase_four_end")]
		public StoryData gamePhaseFourEnd;
	}
}
