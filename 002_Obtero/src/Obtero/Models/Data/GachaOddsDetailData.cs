/*
 * Odds for one item grade, read from JSON. The grade and percent are exposed as virtual properties
 * over private fields. Alongside them is a list of GachaGameItemOddsData giving odds per game
 * item.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GachaOddsDetailData : AbstractEntity
	{
		private int _gameItemGrade;
		private string _percent;

		// ゲームアイテムオッズリスト
		[JsonProperty("game_item_odds_list")]
		public List<GachaGameItemOddsData> gameItemOddsList;

		#region コンストラクタ
		public GachaOddsDetailData()
		{
		}
		#endregion

		// ゲームアイテムグレード
		[JsonProperty("game_item_grade")]
		public virtual int gameItemGrade {
			get { return _gameItemGrade; }
			set { _gameItemGrade = value; }
		}

		// 確立
		[JsonProperty("percent")]
		public virtual string percent {
			get { return _percent; }
			set { _percent = value; }
		}
	}
}
