/*
 * Detailed counterpart of the group odds, read from JSON. It holds a draw category name, a list of
 * GachaOddsDetailListData entries that reach down to per-item odds, and a nullable sort order used
 * to satisfy SortOrderEntity.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GachaGroupOddsDetailData : AbstractEntity, SortOrderEntity
	{
		private int? _sortOrder;

		// 抽選カテゴリ名
		[JsonProperty("draw_category_name")]
		public string drawCategoryName;

		// ガチャ当選確率詳細リスト
		[JsonProperty("gacha_odds_list")]
		public List<GachaOddsDetailListData> gachaOddsList;

		#region コンストラクタ
		public GachaGroupOddsDetailData()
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
