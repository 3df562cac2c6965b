#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;

	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// 練習チュートリアルストーリー
    /// </summary>
    [Serializable]
    public partial class PracticeTutorialStoryData : AbstractEntity
			, IExportable
    {

		/// <summary>
    /// チームせんた昇格試験後の
		/// </summary>
		[JsonProperty("team_select_rank_up_after")]
		public StoryData teamSelectRankUpAfter;

		/// <summary>
    /// 試合へ向けて準備をしましょう
		/// </summary>
		[JsonProperty("team_select_prepair_for_game")]
		public StoryData teamSelectPrepairForGame;

		/// <summary>
    /// すぐにチーム名が決まります！
		/// </summary>
		[JsonProperty("team_select_quest_team_name")]
		public StoryData teamSelectQuestTeamName;

		/// <summary>
    /// 再入部確認
		/// </summary>
		[JsonProperty("team_select_quest_team_name_again")]
		public StoryData teamSelectQuestTeamNameAgain;

		/// <summary>
    /// 入部確認
		/// </summary>
		[JsonProperty("team_select_confirm_join_team")]
		public StoryData teamSelectConfirmJoinTeam;

		/// <summary>
    /// 入部後
		/// </summary>
		[JsonProperty("team_select_join_team_after")]
		public StoryData teamSelectJoinTeamAfter;
    }
}
