namespace Obtero.Models.Data
{
    /// <summary>
    /// ショップアイテム共通クラス
    /// </summary>
    public interface ShopItemDataEntity : SortItemDataEntity, SortOrderEntity
    {
        /// <summary>
        /// ショップアイテムID
        /// </summary>
        int GetShopItemId();

        /// <summary>
        /// アイテムID
        /// </summary>
        int GetId();

        /// <summary>
        /// アイテムタイプ
        /// </summary>
        ItemBase.ItemType GetItemType();

        /// <summary>
        /// カテゴリ
        /// </summary>
        ItemData.Category GetCategory();

        /// <summary>
        /// 名称
        /// </summary>
        string GetName();

        /// <summary>
        /// 販売価格
        /// </summary>
        int GetPrice();

        /// <summary>
        /// 金で購入か
        /// </summary>
        /// <returns></returns>
        bool IsGold();

        /// <summary>
        /// 複数アイテムが入っているか
        /// </summary>
        /// <returns></returns>
        bool IsMultiItem();

        /// <summary>
        /// 個数
        /// </summary>
        int GetAmount();

        /// <summary>
        /// 概要
        /// </summary>
        string GetShortExplanation();

        /// <summary>
        /// 説明
        /// </summary>
        string GetExplanation();

        /// <summary>
        /// マスターデータ
        /// </summary>
        ItemBase GetItemMasterData();

        /// <summary>
        /// イベントアイテムか
        /// </summary>
        bool IsEvent();

        /// <summary>
        /// 特別販売か
        /// </summary>
        bool IsPickup();
    }
}
