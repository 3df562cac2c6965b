using Obtero.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	/// <summary>
	/// ゲームでのスキル発動の演出に必要な詳細データを扱います。
	/// </summary>
	[Serializable]
	public class GameSkillData : AbstractEntity
	{
		/// <summary>
		/// プレイヤーIDを取得・設定します。
		/// </summary>
		/// <value>プレイヤーID</value>
		[JsonProperty("player_id")]
		public long playerId;

		/// <summary>
		/// プレイヤーの天候属性を取得・設定します。
		/// </summary>
		/// <value>プレイヤーの天候属性</value>
		[JsonProperty("player_weather_attribute")]
		public Const.WeatherAttribute playerWeatherAttribute;

		/// <summary>
		/// <para>使用したスキルのIDを取得・設定します。</para>
		/// <para>配列の0番目が発動したスキルのIDを表します。</para>
		/// </summary>
		/// <value>スキルIDリスト</value>
		[JsonProperty("skill_ids")]
		public List<int> skillIds;

		/// <summary>
		/// ゲーム値が天候属性により、変化したフラグリストを取得・設定します。
		/// </summary>
		/// <value>ゲーム値が天候属性により、変化したフラグリスト</value>
		[JsonProperty("is_weather_boosted")]
		public List<int> isWeatherBoosted;

		/// <summary>
		/// <para>指定したスロットのスキルが天候属性効果込みで発動するかをチェックします。</para>
		/// </summary>
		/// <returns><c>true</c>, if skill boosted was checked, <c>false</c> otherwise.</returns>
		/// <param name="data">スキル発動成功時の詳細データ</param>
		/// <param name="index">チェックするスキルが格納されているスロット</param>
		/// <param name="gameAttr">ゲームの属性</param>
		public static bool CheckSkillBoosted( GameSkillData data, int index, Obtero.Const.WeatherAttribute gameAttr )
		{
			//機能フラグのチェック
			if (!Obtero.Logic.ApplicationLogic.IsEnableGameFunction(Logic.ApplicationLogic.GameFunction.Enable_Revive_Weather))
			{
				// When the weather feature is off, nothing counts as boosted.
				return false;
			}

			//データ不正
			if (data == null || data.skillIds == null || data.isWeatherBoosted == null || index >= data.skillIds.Count || index >= data.isWeatherBoosted.Count || index < 0)
			{
				// The index must be valid in both lists, which can differ in length.
				return false;
			}

			//取得した天候事前の強化のみで、「Weather Boosted」となっていたら、強化.
			if (data.isWeatherBoosted[index] > 0)
			{
				// The server flag wins before any check against the master data.
				return true;
			}

			// Passive skills also count as boosted when the player's weather matches the game's
			// weather.
			SkillData skillData = Obtero.Common.MasterDataManager.GetSkillData(data.skillIds[index]);
			//スキルが存在し、かつ常時パッシブ属性が一致した場合は強化とする.
			if (skillData != null && skillData.actionType != Obtero.Const.SkillActionType.Active && data.playerWeatherAttribute == gameAttr)
			{
				return true;
			}

			return false;
		}

		#region コンストラクタ

		public GameSkillData() : base()
		{
		}

		#endregion
	}
}
