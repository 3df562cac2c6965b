using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲームに参加する選手のプレイ中の詳細データを取得・設定する。
	/// </summary>
	[Serializable]
	public class GamePlayingInfoData : AbstractEntity
	{
		/// <summary>
		/// 試合で発動済みのスキルIDのリストを取得・設定します。
		/// </summary>
		/// <value>試合で発動済みのスキルIDのリスト</value>
		[JsonProperty("invoked_skill_ids")]
		public List<int> invokedSkillIds;

		/// <summary>
		/// <para>選手のデータを取得・設定します。</para>
		/// </summary>
		/// <value>選手のデータ</value>
		[JsonProperty("player")]
		public PlayerNormalData player;

		/// <summary>
		///	残りのスキル数
		/// </summary>
		[JsonProperty("remain_skill_count")]
		public int remainSkillCount;

		/// <summary>
		///	変身した数
		/// </summary>
		[JsonProperty("locked_skill_count")]
		public int lockedSkillCount;

		/// <summary>
		///	変身可能な数
		/// </summary>
		public int GetInvokableRemainSkillCount()
		{
			// Never negative; for example 3 remaining and 5 locked gives 0.
			if (remainSkillCount > lockedSkillCount)
				return remainSkillCount - lockedSkillCount;
			return 0;
		}

	}
}
