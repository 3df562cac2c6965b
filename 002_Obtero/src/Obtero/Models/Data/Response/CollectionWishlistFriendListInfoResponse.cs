/*
 * Paged JSON response listing friends' collection wishlists with their user info, plus a flag for
 * unread wishlists that Newtonsoft.Json reads through BoolConverter. The pager is a virtual
 * property over a private field, which subclasses may override.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response
{

	/// <summary>
	/// コレクションのウィッシュリストのフレンドレスポンスです。
	/// </summary>
	[Serializable]
	public class CollectionWishlistFriendListInfoResponse : AbstractEntity, WithPageEntity
	{

		/// <summary>
		/// ユーザーのcollectionWishlist一覧です。
		/// </summary>
		[JsonProperty("user_collection_wishlists_with_user_info")]
		public List<UserCollectionWishlistDetailData> userCollectionWishlistsWithUserInfo;

		/// <summary>
		/// ページャのデータです。
		/// </summary>
		private PagerData _pager;

		/// <summary>
		/// ページャのデータです。
		/// </summary>
		[JsonProperty("pager")]
		public virtual PagerData pager
		{
			get
			{
				// Null when the JSON had no pager key, since nothing else assigns the field.
				return _pager;
			}

			set
			{
				_pager = value;
			}
		}

		/// <summary>
		/// コレクションウィッシュリストで未読が存在するかどうか
		/// </summary>
		[JsonConverter(typeof(BoolConverter))]
		[JsonProperty("is_exist_unread_collection_wishlist")]
		public bool isExistUnreadCollectionWishlist;

	}

}
