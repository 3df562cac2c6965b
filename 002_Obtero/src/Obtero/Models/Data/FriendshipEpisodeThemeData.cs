/*
 * Holds one friendship-episode theme from JSON, with its name and an optional submission window.
 * Episodes belonging to the theme are fetched from MasterDataManager by this theme's id.
 * InPostedPeriod checks the window through TermExt.IsOpen.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class FriendshipEpisodeThemeData : AbstractEntity, IdentifiableEntity, SortOrderEntity
	{
		private int _id;
		private int? _sortOrder;

		// お題名
		[JsonProperty("name")]
		public string name;

		// お題募集開始日時
		[JsonProperty("submission_start_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime? submissionStartAt;

		// お題募集終了日時
		[JsonProperty("submission_end_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime? submissionEndAt;

		#region コンストラクタ
		public FriendshipEpisodeThemeData()
		{
		}
		#endregion

		public bool HasEpisode()
		{
			// True when the master list for this id has at least one entry. The list is fetched
			// again on every call, so the result follows whatever master data is loaded at that
			// moment.
			return 0 < this.GetFriendshipEpisodes().Count;
		}

		public List<FriendshipEpisodeData> GetFriendshipEpisodes()
		{
			return MasterDataManager.GetFriendshipEpisodes(this.id);
		}

		/// <summary>
		/// お題の投稿期間内であるか
		/// </summary>
		/// <returns><c>true</c>, if posted period was ined, <c>false</c> otherwise.</returns>
		public bool InPostedPeriod()
		{
			// If either bound is null, the theme counts as outside the period. A theme with only a
			// start date therefore never reports open.
			return this.submissionStartAt != null && this.submissionEndAt != null ? TermExt.IsOpen(this.submissionStartAt.Value, this.submissionEndAt.Value) : false;
		}

		#region IdentifiableEntity
		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { _id = value; }
		}
		#endregion // IdentifiableEntity

		#region SortOrderEntity
		[JsonProperty("sort_order")]
		public virtual int? sortOrder {
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
		#endregion // SortOrderEntity
	}
}
