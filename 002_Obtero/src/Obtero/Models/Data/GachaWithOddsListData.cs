/*
 * Associates an id, exposed as a property for IdentifiableEntity, with a per-grade odds list; both
 * are read from JSON.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class GachaWithOddsListData : AbstractEntity, IdentifiableEntity
	{
		private int _id;

		// 当選確率リスト
		[JsonProperty("odds_list")]
		public List<GachaOddsData> oddsList;

		#region コンストラクタ
		public GachaWithOddsListData()
		{
		}
		#endregion

		#region IdentifiableEntity
		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { _id = value; }
		}
		#endregion // IdentifiableEntity
	}
}
