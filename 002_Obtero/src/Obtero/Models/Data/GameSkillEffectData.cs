/*
 * Pairs a player id with the integer effect values of the skills that fired. Json.NET fills both
 * fields from "player_id" and "effect", and the class has no logic of its own.
 */
using Obtero.Common;
using Obtero.Logic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
    /// <summary>
    /// <para>ゲームでのスキル発動に使われる詳細データを扱います。</para>
    /// <para>このデータ内で、発動したスキルの効果をすべて扱います。</para>
    /// </summary>
    [Serializable]
    public class GameSkillEffectData : AbstractEntity
    {
        #region フィールド

		/// <summary>
		/// プレイヤーIDを取得・設定します。
		/// </summary>
		/// <value>プレイヤーID</value>
		[JsonProperty("player_id")]
		public long playerId;

        /// <summary>
        /// <para>スキルの効果のリストを取得・設定します。</para>
        /// <para>効果のない場合は、0が格納されます。</para>
        /// </summary>
        /// <value>スキルの効果値リスト</value>
        [JsonProperty("effect")]
        public List<int> effect;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Parameterless constructor used by Json.NET during deserialization.
        /// </summary>
        public GameSkillEffectData() : base()
        {
        }

        #endregion
    }
}
