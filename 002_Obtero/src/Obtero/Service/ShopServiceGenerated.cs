/*
 * Declares the shop calls. These cover buying shop items in several categories, selling owned
 * items singly or in bulk, browsing and buying recycled goods, and exchanging points for gold or
 * gacha points. Each operation is an abstract void method taking its own success delegate and the
 * shared OnFailure, and the delegates fix which balances and items come back. Purchases report a
 * requested and resulting amount with a ShopItemDataEntity and an ItemBase list. Most sales report
 * an int afterCoin and an overflowMessage string. New builds a ShopService.
 */
namespace Obtero.Service
{
    /// <summary>
    /// Abstract subclass of AbstractService. Its nested delegates are inherited members, so code
    /// can name them through this class or a derived one such as ShopService. Every API added here
    /// needs an override in each subclass.
    /// </summary>
    public abstract class ShopServiceGenerated : AbstractService
    {
        #region Delegate
        /// <summary>
        /// Purchase result with two long values, requestAmount then afterAmount, followed by the
        /// bought ShopItemDataEntity and a List of ItemBase. The CutieGrowthItemPurchase,
        /// CutieCureItemPurchase, CutieUtilityItemPurchase and MultiItemPurchase callbacks have
        /// exactly this parameter list, yet each is its own delegate type. One handler method can
        /// serve all five as a method group or lambda, but not through a shared delegate variable.
        /// </summary>
        public delegate void OnSuccessItemPurchase(long requestAmount, long afterAmount, Obtero.Models.Data.ShopItemDataEntity shopItem, System.Collections.Generic.List<Obtero.Models.Data.ItemBase> items);
        /// <summary>
        /// Sale result for ItemSale: afterCoin is an int while requestAmount and afterAmount are
        /// long, followed by the ItemBase and overflowMessage. GameItemSale, RecycleItemSale and
        /// RecycleGameItemSale use the same order, so a handler written for one fits the others.
        /// ItemSale's amount argument is nullable; the value reported back in requestAmount is
        /// whatever the implementation supplies.
        /// </summary>
        public delegate void OnSuccessItemSale(int afterCoin, long requestAmount, long afterAmount, Obtero.Models.Data.ItemBase item, string overflowMessage);
        /// <summary>
        /// Same five parameters as OnSuccessItemSale, even though GameItemSale takes no amount
        /// argument; requestAmount and afterAmount still come back to the handler.
        /// </summary>
        public delegate void OnSuccessGameItemSale(int afterCoin, long requestAmount, long afterAmount, Obtero.Models.Data.ItemBase item, string overflowMessage);
        /// <summary>
        /// Skill book sale returns afterCoin, a UserSkillBookData and overflowMessage. It has no
        /// requestAmount or afterAmount, although SkillBookSale itself takes an amount.
        /// </summary>
        public delegate void OnSuccessSkillBookSale(int afterCoin, Obtero.Models.Data.UserSkillBookData skillBook, string overflowMessage);
        /// <summary>
        /// Growth item sale returns afterCoin, a UserCutieGrowthItemData and overflowMessage. This
        /// order matches the skill book, cure item and utility item sale callbacks; only the type
        /// of the middle parameter changes.
        /// </summary>
        public delegate void OnSuccessCutieGrowthItemSale(int afterCoin, Obtero.Models.Data.UserCutieGrowthItemData cutieGrowthItem, string overflowMessage);
        /// <summary>
        /// Same parameters as OnSuccessItemPurchase. The bought entry is still a ShopItemDataEntity
        /// and the results an ItemBase list, not a growth-item-specific type.
        /// </summary>
        public delegate void OnSuccessCutieGrowthItemPurchase(long requestAmount, long afterAmount, Obtero.Models.Data.ShopItemDataEntity shopItem, System.Collections.Generic.List<Obtero.Models.Data.ItemBase> items);
        /// <summary>
        /// Cure item sale returns afterCoin, a UserCutieCureItemData and overflowMessage, in the
        /// same order as the other single-category sale callbacks.
        /// </summary>
        public delegate void OnSuccessCutieCureItemSale(int afterCoin, Obtero.Models.Data.UserCutieCureItemData cutieCureItem, string overflowMessage);
        /// <summary>
        /// Same parameters as OnSuccessItemPurchase, used for CutieCureItemPurchase.
        /// </summary>
        public delegate void OnSuccessCutieCureItemPurchase(long requestAmount, long afterAmount, Obtero.Models.Data.ShopItemDataEntity shopItem, System.Collections.Generic.List<Obtero.Models.Data.ItemBase> items);
        /// <summary>
        /// Same parameters as OnSuccessItemPurchase, used for CutieUtilityItemPurchase.
        /// </summary>
        public delegate void OnSuccessCutieUtilityItemPurchase(long requestAmount, long afterAmount, Obtero.Models.Data.ShopItemDataEntity shopItem, System.Collections.Generic.List<Obtero.Models.Data.ItemBase> items);
        /// <summary>
        /// Utility item sale returns afterCoin, a UserCutieUtilityItemData and overflowMessage.
        /// </summary>
        public delegate void OnSuccessCutieUtilityItemSale(int afterCoin, Obtero.Models.Data.UserCutieUtilityItemData cutieUtilityItem, string overflowMessage);
        /// <summary>
        /// Bulk game item sale reports only the resulting coin and overflowMessage. No per-item
        /// data comes back, so a caller updating its own item list has only the ID list it sent to
        /// go by.
        /// </summary>
        public delegate void OnSuccessGameItemMultiSale(int afterCoin, string overflowMessage);
        /// <summary>
        /// The whole recycle listing arrives as one PagerData value rather than a typed List.
        /// </summary>
        public delegate void OnSuccessRecycleItemList(Obtero.Models.Data.PagerData pager);
        /// <summary>
        /// Same single PagerData result as OnSuccessRecycleItemList. It serves the game item
        /// listing, which filters by one ItemType instead of a list of them.
        /// </summary>
        public delegate void OnSuccessRecycleGameItemList(Obtero.Models.Data.PagerData pager);
        /// <summary>
        /// Same five parameters as OnSuccessItemSale, used for RecycleItemSale.
        /// </summary>
        public delegate void OnSuccessRecycleItemSale(int afterCoin, long requestAmount, long afterAmount, Obtero.Models.Data.ItemBase item, string overflowMessage);
        /// <summary>
        /// Same five parameters as OnSuccessItemSale, used for RecycleGameItemSale, which like
        /// GameItemSale takes no amount.
        /// </summary>
        public delegate void OnSuccessRecycleGameItemSale(int afterCoin, long requestAmount, long afterAmount, Obtero.Models.Data.ItemBase item, string overflowMessage);
        /// <summary>
        /// Recycle purchase returns a UserItemLargeData and afterAmount. Unlike the regular
        /// purchase callbacks, it has no requestAmount, no ShopItemDataEntity and no ItemBase list.
        /// </summary>
        public delegate void OnSuccessRecycleItemPurchase(Obtero.Models.Data.UserItemLargeData userItem, long afterAmount);
        /// <summary>
        /// Recycle game item purchase returns a UserGameItemLargeData and afterAmount, mirroring
        /// OnSuccessRecycleItemPurchase.
        /// </summary>
        public delegate void OnSuccessRecycleGameItemPurchase(Obtero.Models.Data.UserGameItemLargeData userGameItem, long afterAmount);
        /// <summary>
        /// Extension sale returns afterCoin, a UserExtensionLargeData and overflowMessage.
        /// </summary>
        public delegate void OnSuccessExtensionSale(int afterCoin, Obtero.Models.Data.UserExtensionLargeData extension, string overflowMessage);
        /// <summary>
        /// Bulk extension sale returns only afterCoin and overflowMessage, the same pair as
        /// OnSuccessGameItemMultiSale.
        /// </summary>
        public delegate void OnSuccessExtensionMultiSale(int afterCoin, string overflowMessage);
        /// <summary>
        /// Gold exchange reports only overflowMessage; no balance of any kind is passed to the
        /// handler.
        /// </summary>
        public delegate void OnSuccessExchangeGold(string overflowMessage);
        /// <summary>
        /// Same parameters as OnSuccessItemPurchase, used for MultiItemPurchase.
        /// </summary>
        public delegate void OnSuccessMultiItemPurchase(long requestAmount, long afterAmount, Obtero.Models.Data.ShopItemDataEntity shopItem, System.Collections.Generic.List<Obtero.Models.Data.ItemBase> items);
        /// <summary>
        /// Gacha point exchange reports two ints, afterCoin and afterGachaPoint, and has no
        /// overflowMessage.
        /// </summary>
        public delegate void OnSuccessExchangeGachaPoint(int afterCoin, int afterGachaPoint);
        #endregion

        #region API
        /// <summary>
        /// Accessory商品購入API
        /// </summary>
        /// <param name="shopItemId">購入するショップアイテムID</param>
        /// <param name="amount">商品を購入する個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callItemPurchase</param>
        public abstract void ItemPurchase(long shopItemId, long amount, OnSuccessItemPurchase onSuccess, OnFailure onFailure);

        /// <summary>
        /// Accessory商品売却API
        /// </summary>
        /// <param name="userItemId">売却するユーザーアイテムID</param>
        /// <param name="amount">売却する個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callItemSale</param>
        public abstract void ItemSale(long userItemId, System.Nullable<long> amount, OnSuccessItemSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// ゲームアイテム売却API
        /// </summary>
        /// <param name="userGameItemId">売却するゲームアイテムID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callGameItemSale</param>
        public abstract void GameItemSale(long userGameItemId, OnSuccessGameItemSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// スキルブック売却API
        /// </summary>
        /// <param name="userSkillBookId">売却するスキルブックID</param>
        /// <param name="amount">売却個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callSkillBookSale</param>
        public abstract void SkillBookSale(long userSkillBookId, long amount, OnSuccessSkillBookSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// 成長アイテム売却API
        /// </summary>
        /// <param name="userCutieGrowthItemId">売却する成長アイテムID</param>
        /// <param name="amount">売却個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callCutieGrowthItemSale</param>
        public abstract void CutieGrowthItemSale(long userCutieGrowthItemId, long amount, OnSuccessCutieGrowthItemSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// 成長アイテム商品購入API
        /// </summary>
        /// <param name="shopCutieGrowthItemId">購入する成長アイテムID</param>
        /// <param name="amount">商品を購入する個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callCutieGrowthItemPurchase</param>
        public abstract void CutieGrowthItemPurchase(long shopCutieGrowthItemId, long amount, OnSuccessCutieGrowthItemPurchase onSuccess, OnFailure onFailure);

        /// <summary>
        /// 回復アイテム売却API
        /// </summary>
        /// <param name="userCutieCureItemId">売却する回復アイテムID</param>
        /// <param name="amount">売却個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callCutieCureItemSale</param>
        public abstract void CutieCureItemSale(long userCutieCureItemId, long amount, OnSuccessCutieCureItemSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// 回復アイテム商品購入API
        /// </summary>
        /// <param name="shopCutieCureItemId">購入する回復アイテムID</param>
        /// <param name="amount">商品を購入する個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callCutieCureItemPurchase</param>
        public abstract void CutieCureItemPurchase(long shopCutieCureItemId, long amount, OnSuccessCutieCureItemPurchase onSuccess, OnFailure onFailure);

        /// <summary>
        /// 便利なアイテム売却API
        /// </summary>
        /// <param name="userCutieUtilityItemId">売却する便利なアイテムID</param>
        /// <param name="amount">売却個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callCutieUtilityItemSale</param>
        public abstract void CutieUtilityItemSale(long userCutieUtilityItemId, long amount, OnSuccessCutieUtilityItemSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// 便利なアイテム商品購入API
        /// </summary>
        /// <param name="shopCutieUtilityItemId">購入する便利なアイテムID</param>
        /// <param name="amount">商品を購入する個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callCutieUtilityItemPurchase</param>
        public abstract void CutieUtilityItemPurchase(long shopCutieUtilityItemId, long amount, OnSuccessCutieUtilityItemPurchase onSuccess, OnFailure onFailure);

        /// <summary>
        /// ゲームアイテム一括売却API
        /// </summary>
        /// <param name="userGameItemIds">売却するゲームアイテムIDの配列</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callGameItemMultiSale</param>
        public abstract void GameItemMultiSale(System.Collections.Generic.List<long> userGameItemIds, OnSuccessGameItemMultiSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// リサイクルアイテム一覧
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="itemTypes">リサイクルアイテムタイプ</param>
        /// <param name="sortOrder">ソート順</param>
        /// <param name="sortColumn">ソートカラム</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callRecycleItemList</param>
        public abstract void RecycleItemList(System.Nullable<int> page, System.Collections.Generic.List<Obtero.Models.Data.ItemBase.ItemType> itemTypes, Const.SortOrder sortOrder, ShopService.RecycleItemSortColumn sortColumn, OnSuccessRecycleItemList onSuccess, OnFailure onFailure);

        /// <summary>
        /// リサイクルゲームアイテム一覧
        /// </summary>
        /// <param name="page">ページ番号</param>
        /// <param name="itemType">リサイクルアイテムタイプ</param>
        /// <param name="sortOrder">ソート順</param>
        /// <param name="sortColumn">ソートカラム</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callRecycleGameItemList</param>
        public abstract void RecycleGameItemList(System.Nullable<int> page, Obtero.Models.Data.ItemBase.ItemType itemType, Const.SortOrder sortOrder, ShopService.RecycleGameItemSortColumn sortColumn, OnSuccessRecycleGameItemList onSuccess, OnFailure onFailure);

        /// <summary>
        /// リサイクルアイテム売却API
        /// </summary>
        /// <param name="userItemId">売却するユーザーアイテムID</param>
        /// <param name="amount">売却する個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callRecycleItemSale</param>
        public abstract void RecycleItemSale(long userItemId, long amount, OnSuccessRecycleItemSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// リサイクルゲームアイテム売却API
        /// </summary>
        /// <param name="userGameItemId">売却するユーザーゲームアイテムID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callRecycleGameItemSale</param>
        public abstract void RecycleGameItemSale(long userGameItemId, OnSuccessRecycleGameItemSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// リサイクル商品購入API
        /// </summary>
        /// <param name="recycleItemId">購入するリサイクルアイテムID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callRecycleItemPurchase</param>
        public abstract void RecycleItemPurchase(long recycleItemId, OnSuccessRecycleItemPurchase onSuccess, OnFailure onFailure);

        /// <summary>
        /// リサイクルゲームアイテム商品購入API
        /// </summary>
        /// <param name="recycleGameItemId">購入するリサイクルゲームアイテムID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callRecycleGameItemPurchase</param>
        public abstract void RecycleGameItemPurchase(long recycleGameItemId, OnSuccessRecycleGameItemPurchase onSuccess, OnFailure onFailure);

        /// <summary>
        /// 拡張モジュール売却API
        /// </summary>
        /// <param name="userExtensionId">拡張モジュールID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callExtensionSale</param>
        public abstract void ExtensionSale(long userExtensionId, OnSuccessExtensionSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// 拡張モジュール一括売却API
        /// </summary>
        /// <param name="userExtensionIds">拡張モジュールIDの配列</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callExtensionMultiSale</param>
        public abstract void ExtensionMultiSale(System.Collections.Generic.List<long> userExtensionIds, OnSuccessExtensionMultiSale onSuccess, OnFailure onFailure);

        /// <summary>
        /// チャージポイント→ゴールド交換API
        /// </summary>
        /// <param name="goldExchangeId">交換先ID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public abstract void ExchangeGold(int goldExchangeId, OnSuccessExchangeGold onSuccess, OnFailure onFailure);

        /// <summary>
        /// Multi商品購入API
        /// </summary>
        /// <param name="shopMultiItemId">購入するショップアイテムID</param>
        /// <param name="amount">商品を購入する個数</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        /// <param>phpController:ShopController.php</param>
        /// <param>phpAction:callMultiItemPurchase</param>
        public abstract void MultiItemPurchase(long shopMultiItemId, long amount, OnSuccessMultiItemPurchase onSuccess, OnFailure onFailure);

        /// <summary>
        /// 課金ポイント→ガチャポイント交換API
        /// </summary>
        /// <param name="gachaPointExchangeId">交換先ID</param>
        /// <param name="onSuccess">成功時のハンドラ</param>
        /// <param name="onFailure">失敗時のハンドラ</param>
        public abstract void ExchangeGachaPoint(int gachaPointExchangeId, OnSuccessExchangeGachaPoint onSuccess, OnFailure onFailure);

        #endregion

        /// <summary>
        /// Protected and empty; only derived types can call it, and this class declares no fields
        /// to set up.
        /// </summary>
        protected ShopServiceGenerated()
        {
        }

        /// <summary>
        /// 生成
        /// </summary>
        public static ShopService New()
        {
            // Builds a new ShopService on every call; no instance is cached or shared.
            return new ShopService()
            ;
        }
    }
}
