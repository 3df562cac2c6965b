/*
 * Keeps the in-memory state for the cabinet screens: the user's cabinet list, the cabinet being
 * unlocked, the league to return to, and a refresh request flag. It also keeps lazily built
 * per-type caches of game items and refresh flags for Bat, Glove and Spike. SortUserCabinetList
 * rebuilds the list in league order. Clear drops both caches, so the next access through their
 * getters rebuilds them with default entries.
 */
using System;
using System.Collections.Generic;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;

/// <summary>
/// 保管庫の状態
/// </summary>
public class CabinetState : IBaseState {

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public CabinetState() {}
	
	// データモデル
	
	/// <summary>
	/// 保管庫リスト
	/// </summary>
	public List<UserCabinetData> userCabinetList { get; set; }

	/// <summary>
	/// アンロック対象の保管庫情報
	/// </summary>
	public CabinetData lockedCabinet { get; set; }

	/// <summary>
	/// 開いた保管庫のリーグID（トップページに戻った時用）
	/// </summary>
	public int cabinetLeagueId { get; set; }

	/// <summary>
	/// 保管庫リスト更新 要求フラグ
	/// </summary>
	public bool isRefreshCabinetList { get; set; }

	/// <summary>
	/// どの保管庫を開いても現状ここに追加していく
	/// 保管対象ユーザーのゲームアイテム一覧を保持する（装備アイテム組み合わせ時に利用）
	/// </summary>
	private Dictionary<ItemBase.ItemType, List<UserGameItemLargeData>> _cabinetUserGameItems;
	/// <summary>
	/// Created on first read and seeded with an empty list for Bat, Glove and Spike, so callers can
	/// index those three keys without checking. Items from every opened cabinet pile up here until
	/// Clear is called.
	/// </summary>
	public Dictionary<ItemBase.ItemType, List<UserGameItemLargeData>> cabinetUserGameItems {
		get {
			if (_cabinetUserGameItems == null) {
				_cabinetUserGameItems = new Dictionary<ItemBase.ItemType, List<UserGameItemLargeData>>();
			}
			
			// The seeding runs only when the dictionary is empty. A dictionary emptied from
			// outside is therefore reseeded on its next read.
			if (_cabinetUserGameItems.Count <= 0) {
				_cabinetUserGameItems.Add(ItemBase.ItemType.Bat, new List<UserGameItemLargeData>());
				_cabinetUserGameItems.Add(ItemBase.ItemType.Glove, new List<UserGameItemLargeData>());
				_cabinetUserGameItems.Add(ItemBase.ItemType.Spike, new List<UserGameItemLargeData>());
			}
			
			return _cabinetUserGameItems;
		}
	}

	/// <summary>
	/// レベルアップで更新発生しているので、同じ保管庫別に種別ごとで更新発生しているかをキャッシュする
	/// </summary>
	private Dictionary<ItemBase.ItemType, bool> _isRefreshGameItems;
	/// <summary>
	/// Same lazy pattern as cabinetUserGameItems, but each type starts as true. After creation or
	/// Clear, every type reads as needing a refresh.
	/// </summary>
	public Dictionary<ItemBase.ItemType, bool> isRefreshGameItems {
		get {
			if (_isRefreshGameItems == null) {
				_isRefreshGameItems = new Dictionary<ItemBase.ItemType, bool>();
			}
            if (_isRefreshGameItems.Count <= 0) {
                _isRefreshGameItems.Add(ItemBase.ItemType.Bat, true);
                _isRefreshGameItems.Add(ItemBase.ItemType.Glove, true);
                _isRefreshGameItems.Add(ItemBase.ItemType.Spike, true);
            }
			return _isRefreshGameItems;
		}
	}

	/// <summary>
	/// ユーザーの保管庫リストをリーグ順、無料・アンロックの順、作成日時の昇順でソートする
	/// </summary>
	public void SortUserCabinetList() {
		
		// A null list or one with fewer than two entries is left as it is.
		if (userCabinetList == null || userCabinetList.Count < 2) {
			return;
		}

		List<UserCabinetData> sortSaveInfo = new List<UserCabinetData>();

		// The result follows the order of MasterDataManager.leagues. Within each league, free
		// cabinets (isFree == 1) come before the others, and each group is sorted by createdAt
		// ascending. For example, free cabinets created at t2 and t1 plus a non-free one at t0
		// come out as t1, t2, t0. A cabinet whose availableLeagueId matches no league is not
		// appended.
		foreach (LeagueMinimumData leagueData in MasterDataManager.leagues) {
			
			// リーグごとの保管庫データ
			List<UserCabinetData> freeList   = userCabinetList.FindAll(cabinet => (cabinet.availableLeagueId == leagueData.id) && (cabinet.isFree == 1));      // 無料
			List<UserCabinetData> unlockList = userCabinetList.FindAll(cabinet => (cabinet.availableLeagueId == leagueData.id) && (cabinet.isFree != 1));      // アンロック
			
			freeList.Sort((dataA, dataB) => {
				return SortUtil.CompareDate(dataA.createdAt, dataB.createdAt, SortOrder.Ascending);
			});
			
			unlockList.Sort((dataA, dataB) => {
				return SortUtil.CompareDate(dataA.createdAt, dataB.createdAt, SortOrder.Ascending);
			});

			sortSaveInfo.AddRange(freeList);
			sortSaveInfo.AddRange(unlockList);
			
		}

		// The property gets a new list instead of being sorted in place, so any earlier reference
		// to the old list keeps the old order.
		userCabinetList = sortSaveInfo;
	}

	/// <summary>
	/// キャビネットIDからアンロックしたユーザーの保管庫情報IDを取得する
	/// </summary>
	/// <returns>The user cabinet data.</returns>
	/// <param name="cabinetId">Cabinet identifier.</param>
	public UserCabinetData GetUserCabinetData(long cabinetId) {
		if (userCabinetList == null) {
			return null;
		}

		// Matches on the cabinet's own id and returns null when nothing matches.
		return userCabinetList.Find(m => m.id == cabinetId);
	}
	
	/// <summary>
	/// 編集用データをクリアして解放します。
	/// </summary>
	public void Clear() {
		// Only the two caches are dropped. The cabinet list, lockedCabinet and cabinetLeagueId are
		// left as they are.
		if (_cabinetUserGameItems != null) {
			_cabinetUserGameItems.Clear();
			_cabinetUserGameItems = null;
		}
		
		if (_isRefreshGameItems != null) {
			_isRefreshGameItems.Clear();
			_isRefreshGameItems = null;
		}
	}
}
