/*
 * Adds to the minimal team record the participating players, the full team data and the team's
 * yell count, all read from JSON. The inherited inning type integer is exposed as the inning type
 * enum. Merge updates only the inherited inning type and run total from a fresh minimal record,
 * keeping the players, team and yell count.
 */
using Obtero.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
    /// <summary>
    /// <para>ゲームに参加するチームのデータを取得・設定する</para>
    /// </summary>
    [Serializable]
    public class GameTeamData : GameTeamMinimumData
    {
        #region フィールド

		/// <summary>
		/// 試合に参加している選手のリストを取得・設定します。
		/// </summary>
		/// <value>試合に参加している選手のリスト</value>
		[JsonProperty("game_players")]
		public List<GamePlayerData> gamePlayers;

        /// <summary>
        /// <para>チーム情報を取得・設定します。</para>
        /// </summary>
        /// <value>チーム情報</value>
        [JsonProperty("team")]
        public TeamLargeData team;

        /// <summary>
        /// チームのYellCount['たかき声を受け取った数']を取得・設定します。
        /// </summary>
        /// <value>The yell count.</value>
        [JsonProperty("yell_count")]
        public int yellCount;
		#endregion

		/// <summary>
		/// 攻守を取得・設定します。
		/// </summary>
		/// <value>攻守</value>
        [JsonIgnore]
        public Const.GameInningType gameInningType
        {
            // A raw cast, so an integer outside the enum's defined values passes through
            // unchecked.
            get { return (Const.GameInningType)inningType; }
        }

		#region コンストラクタ
		public GameTeamData() : base()
		{
		}
        #endregion

		public virtual void Merge(GameTeamMinimumData data)
		{
			this.inningType = data.inningType;
			this.run = data.run;
		}
	}
}
