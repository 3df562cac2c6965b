/*
 * Holds the two story payloads shown before and after the required item experience changes, for
 * the training game before practice.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TutorialPracticeStoryInfoData : AbstractEntity
	{
		/// <summary>
		/// 練習前の訓練ゲームの必要アイテム経験値が変化前の演出データ
		/// </summary>
		[JsonProperty("game_item_experience_before")]
		public StoryData gameItemExperienceBefore;

		/// <summary>
		/// 練習前の訓練ゲームの必要アイテム経験値が変化後の演出データ
		/// </summary>
		[JsonProperty("game_item_experience_after")]
		public StoryData gameItemExperienceAfter;
	}
}
