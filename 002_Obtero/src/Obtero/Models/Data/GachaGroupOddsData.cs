/*
 * One draw category of a gacha group's odds, read from JSON. It holds the category name, a list of
 * GachaOddsListData entries with per-grade odds, and a nullable sort order used to satisfy
 * SortOrderEntity.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GachaGroupOddsData : AbstractEntity, SortOrderEntity
	{
		private int? _sortOrder;

		// 抽選カテゴリ名
		[JsonProperty("draw_category_name")]
		public string drawCategoryName;

		// 当選確率リスト
		[JsonProperty("gacha_odds_list")]
		public List<GachaOddsListData> gachaOddsList;

		#region コンストラクタ
		public GachaGroupOddsData()
		{
		}
		#endregion

		#region SortOrderEntity
		[JsonProperty("sort_order")]
		public virtual int? sortOrder {
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
		#endregion // SortOrderEntity
	}
}
