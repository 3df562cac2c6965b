/*
 * A named entry in the detailed odds view. oddsList holds per-grade GachaOddsDetailData, and
 * optionalOddsList nests further entries of this same type, so the structure recurses as deep as
 * the JSON goes. sortOrder satisfies SortOrderEntity.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GachaOddsDetailListData : AbstractEntity, SortOrderEntity
	{
		private int? _sortOrder;

		// 抽選ネーム
		[JsonProperty("name")]
		public string name;

		// 当選確率リスト
		[JsonProperty("odds_list")]
		public List<GachaOddsDetailData> oddsList;

		// おまけガチャ当選確率情報
		[JsonProperty("optional_odds_list")]
		public List<GachaOddsDetailListData> optionalOddsList;

		#region コンストラクタ
		public GachaOddsDetailListData()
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
