using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Opponent and pitch setup for the first tutorial game. Block and prefecture are nullable and
	/// stay null when not sent.
	/// </summary>
	[Serializable]
	public class TutorialFirstGameInfoData : AbstractEntity
	{
		/// <summary>
		/// 対戦相手
		/// </summary>
		[JsonProperty("vs_team_short_name")]
		public string vsTeamShortName;

		/// <summary>
		/// 対戦相手（マスコット）
		/// </summary>
		[JsonProperty("vs_team_name")]
		public string vsTeamName;

		/// <summary>
		/// 対戦相手のブロック
		/// </summary>
		[JsonProperty("vs_team_block_id")]
		public int? vsTeamBlockId;

		/// <summary>
		/// 対戦相手の都道府県
		/// </summary>
		[JsonProperty("vs_team_prefecture")]
		public int? vsTeamPrefecture;

		/// <summary>
		/// 変化球
		/// </summary>
		[JsonProperty("skill_id")]
		public int skillId;

		/// <summary>
		/// 変化球の種類
		/// </summary>
		[JsonProperty("skill_item_type")]
		public Const.SkillItemType skillItemType;
	}
}
