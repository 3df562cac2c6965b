namespace Obtero.Models.Data
{
    /// <summary>
    /// 装備中のアイテム情報を持つ選手のIF
    /// </summary>
    public interface EquippedPlayerEntity
    {
        /// <summary>
        ///装備中のアイテム
        /// </summary>
        EquippedItemData equippedItem { get; set; }
    }
}
