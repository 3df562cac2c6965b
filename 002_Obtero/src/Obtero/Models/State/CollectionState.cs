/*
 * Holds the user's collection wishlist with a per-item cache of "is on wishlist" answers, plus a
 * friend's wishlist and its pager data. Add, remove and assigning a new list all keep the cache
 * consistent with the list. IsWishlist fills the cache on demand by scanning the list.
 */
using System.Collections.Generic;

using Obtero.Models.Data;

namespace Obtero.Models.State {
    /// <summary>
    /// コレクション状態情報。
    /// </summary>
    public class CollectionState : IBaseState {

        private List<UserCollectionWishlistLargeData> _userCollectionWishlists = new List<UserCollectionWishlistLargeData>();
        /// <summary>
        /// Caches IsWishlist results by itemId, false answers included. Add writes true, remove
        /// deletes the key, and assigning a new list empties it.
        /// </summary>
        private Dictionary<int, bool> _wishlistStatus = new Dictionary<int, bool>();

        /// <summary>
        /// ユーザーのコレクションおきにいり一覧。
        /// </summary>
        public List<UserCollectionWishlistLargeData> userCollectionWishlists {
            get {
                return _userCollectionWishlists;
            }
            set {
                _userCollectionWishlists = value;
                // Dropping the cache when the list is replaced stops answers computed from the old
                // list from being returned.
                _wishlistStatus = new Dictionary<int, bool>();
            }
        }

        /// <summary>
        /// user_collection_wishlistsに対する更新処理
        /// </summary>
        /// <param name="userCollectionWishlist"></param>
        public void AddOrUpdateWishlist(UserCollectionWishlistLargeData userCollectionWishlist) {
            // Removing first keeps at most one list entry per itemId. It also makes sure the key
            // is absent, so Dictionary.Add below does not throw on a duplicate.
            RemoveWishlist(userCollectionWishlist);
            _userCollectionWishlists.Add(userCollectionWishlist);
            _wishlistStatus.Add(userCollectionWishlist.itemId, true);
        }
        public void RemoveWishlist(UserCollectionWishlistLargeData userCollectionWishlist) {
            var key = userCollectionWishlist.itemId;
            // Removes every entry with the same itemId, not just the same object.
            _userCollectionWishlists.RemoveAll(item => {
                return item.itemId == userCollectionWishlist.itemId;
            });
            _wishlistStatus.Remove(key);
        }

        /// <summary>
        /// コレクションが欲しいモノリストに入っているか
        /// </summary>
        public bool IsWishlist(int collectionItemId)
        {
            var key = collectionItemId;
            // On a cache miss the list is scanned once and the result is stored. Later calls for
            // that id, true or false, skip the scan until the cache is dropped.
            if (!_wishlistStatus.ContainsKey(key))
            {
                bool isWishlist = false;
                foreach (var item in _userCollectionWishlists)
                {
                    if (item.itemId != collectionItemId)
                    {
                        continue;
                    }
                    isWishlist = true;
                    break;
                }
                _wishlistStatus[key] = isWishlist;
            }
            return _wishlistStatus[key];
        }

        /// <summary>
        /// 友達のコレクションウィッシュリスト一覧。
        /// </summary>
        private List<UserCollectionWishlistDetailData> _friendWishlistList;
        /// <summary>
        /// Never returns null. Assigning null makes the next read create a new empty list.
        /// </summary>
        public List<UserCollectionWishlistDetailData> friendWishlistList {
            get {
                if (_friendWishlistList == null) {
                    _friendWishlistList = new List<UserCollectionWishlistDetailData>();
                }
                return _friendWishlistList;
            }
            set {
                _friendWishlistList = value;
            }
        }
        /// <summary>
        /// 友達のコレクションウィッシュリストページャ。
        /// </summary>
        public PagerData friendWishlistPageData;
    }
}
