using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Story data for the extension tutorial screens; every entry is null when its key is absent.
	/// </summary>
	[Serializable]
	public class TutorialExtensionStoryInfoData : AbstractEntity
	{
		/// <summary>
		/// 訓練ゲームの必要アイテム経験値が最大に達した後の演出データ
		/// </summary>
		[JsonProperty("game_item_experience_max_after")]
		public StoryData gameItemExperienceMaxAfter;

		/// <summary>
		/// EX化Top画面ウェルカムメッセージ演出データ
		/// </summary>
		[JsonProperty("town_extension_wellcome")]
		public StoryData townExtensionWellcome;
		
		/// <summary>
		/// TrainingTop画面  演出データ
		/// </summary>
		[JsonProperty("training_top_wellcome")]
		public StoryData trainingTopWellcome;

		/// <summary>
		/// EX化 ウェルカム演出データ
		/// </summary>
		[JsonProperty("extension_convert_wellcome")]
		public StoryData extensionConvertWellcome;
		
		/// <summary>
		/// EX化 ウェルカム後演出データ
		/// </summary>
		[JsonProperty("extension_convert_wellcome_after")]
		public StoryData extensionConvertWellcomeAfter;

		/// <summary>
		/// EX化 EX化選手conver操作演出データ
		/// </summary>
		[JsonProperty("extension_convert_before")]
		public StoryData extensionConvertBefore;
		
		/// <summary>
		/// EX化 返答演出データ
		/// </summary>
		[JsonProperty("extension_convert_response")]
		public StoryData extensionConvertResponse;
		
		/// <summary>
		/// EX化 EX化演出データ
		/// </summary>
		[JsonProperty("extension_convert_after")]
		public StoryData extensionConvertAfter;

		/// <summary>
		/// EX合体 合体操作演出データ
		/// </summary>
		[JsonProperty("extension_attach_before")]
		public StoryData extensionAttachBefore;
		
		/// <summary>
		/// EX合体 合体選択演出データ
		/// </summary>
		[JsonProperty("extension_attach_select")]
		public StoryData extensionAttachSelect;
		
		/// <summary>
		/// EX合体 合体結果演出データ
		/// </summary>
		[JsonProperty("extension_attach_result")]
		public StoryData extensionAttachResult;
		
		/// <summary>
		/// EX合体 合体完了演出データ
		/// </summary>
		[JsonProperty("extension_attach_after")]
		public StoryData extensionAttachAfter;
	}
}
