using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲームで使用するアイテムデータの経験値データ
	/// </summary>
	[Serializable]
	public class GameItemExperienceData : AbstractEntity
	{
		/// <summary>
		/// <para>経験値を取得・設定します。</para>
		/// <para>user_game_item_idに所属している経験値を表します。</para>
		/// </summary>
		/// <value>経験値</value>
		[JsonProperty("experience_point")]
		public int experiencePoint;

		/// <summary>
		/// ユーザーゲームアイテムの番号を取得・設定します。
		/// </summary>
		/// <value>ユーザーゲームアイテムの番号</value>
		[JsonProperty("user_game_item_id")]
		public long userGameItemId;
	}
}
