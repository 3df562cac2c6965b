using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0005 ハートストリートの商品の有効期間/DETAIL/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.market_items_large
	/// 対応Model名:Obtero.Models.MarketItemLargeData</summary>
	[Serializable]
	public class MarketItemLargeData : AbstractEntity
		, IdentifiableEntity
		, TermEntity
		, SortOrderEntity
	{
		private int _id;

		private DateTime _startAt;

		private DateTime _endAt;

		private int? _sortOrder;
		/// <summary>
		/// 課金プラットフォームと連携する為のプロダクト識別子
		/// </summary>
		[JsonProperty("product_identifier")]
		public string productIdentifier;
		/// <summary>
		/// 商品名称
		/// </summary>
		[JsonProperty("name")]
		public string name;
		/// <summary>
		/// 入手される総ハート数
		/// </summary>
		[JsonProperty("amount")]
		public int amount;
		/// <summary>
		/// 課金ハート数
		/// </summary>
		[JsonProperty("paid_amount")]
		public int paidAmount;
		/// <summary>
		/// 商品の説明
		/// </summary>
		[JsonProperty("caption")]
		public string caption;
		/// <summary>
		/// tier
		/// </summary>
		[JsonProperty("tier")]
		public int tier;
		/// <summary>
		/// 価格
		/// </summary>
		[JsonProperty("price")]
		public int price;
		/// <summary>
		/// 商品画像の有無
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]
		[JsonProperty("has_image")]
		public bool hasImage;
		

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual int id
		{
			get { return _id; }
			set { _id = value; }
		}
		
		/// <summary>
		/// データの開始時間
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("start_at")]
		public virtual DateTime startAt
		{
			get { return _startAt; }
			set { _startAt = value; }
		}

		/// <summary>
		/// 商品の販売終了日時
		/// </summary>
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		[JsonProperty("end_at")]
		public virtual DateTime endAt
		{
			get { return _endAt; }
			set { _endAt = value; }
		}
		
		/// <summary>
		/// 表示順
		/// </summary>
		[JsonProperty("sort_order")]
		public virtual int? sortOrder
		{
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}

		/// <summary>
		/// ボーナスハート数
		/// </summary>
		public int bonusAmount
		{
			// Bonus is the total less the paid part, e.g. 120 total and 100 paid gives 20.
			get { return amount - paidAmount; }
		}

		/// <summary>
		/// 販売中かどうか判定
		/// </summary>
		/// <returns>販売中か否か</returns>
		public bool IsOpen()
		{
			// MinValue on either end means no bound, so a product with both unset is always on
			// sale; both bounds are inclusive.
			var now = DateTimeUtil.Now;
			return (startAt == DateTime.MinValue || startAt <= now)
					&& (endAt == DateTime.MinValue || now <= endAt);
		}
	}
}
