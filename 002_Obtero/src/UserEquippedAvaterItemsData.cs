/*
 * Bundles the five equipped avatar item slots (cap, face, belt, uniform, emblem). Each slot is a
 * pair of the user's item record and its master data. GetEquip picks a slot by ItemType. Slots
 * hold whatever was passed in, including null.
 */
using Obtero.Common;
using Obtero.Models.Data;

/// <summary>
/// 装備しているアバターアイテム群。
/// </summary>
public class UserEquippedAvaterItemsData {

    /// <summary>
    /// 帽子装備。
    /// </summary>
    public UserItemMasterPair cap;

    /// <summary>
    /// 顔装備。
    /// </summary>
    public UserItemMasterPair face;

    /// <summary>
    /// 腕装備。
    /// </summary>
    public UserItemMasterPair belt;

    /// <summary>
    /// 部員服。
    /// </summary>
    public UserItemMasterPair uniform;

    /// <summary>
    /// 称号。
    /// </summary>
    public UserItemMasterPair emblem;

    /// <summary>
    /// コンストラク。
    /// </summary>
    public UserEquippedAvaterItemsData(UserItemMasterPair cap, UserItemMasterPair face, UserItemMasterPair belt, UserItemMasterPair uniform, UserItemMasterPair emblem) {
        // Stores the given pairs as they are. No argument is checked, so any slot may be null.
        this.cap        = cap;
        this.face       = face;
        this.belt       = belt;
        this.uniform    = uniform;
        this.emblem     = emblem;
    }

    /// <summary>
    /// 部位を指定してアイテム取得。
    /// </summary>
    public UserItemMasterPair GetEquip(ItemBase.ItemType type) {
        // Only the five avatar item types map to a slot. Any other ItemType, such as Bat, returns
        // null, as does an empty slot.
        switch (type) {
            case ItemBase.ItemType.Cap:
                return cap;
            case ItemBase.ItemType.Face:
                return face;
            case ItemBase.ItemType.Belt:
                return belt;
            case ItemBase.ItemType.Uniform:
                return uniform;
            case ItemBase.ItemType.Emblem:
                return emblem;
            default:
                return null;
        }
    }


}

/// <summary>
/// アイテムのユーザー情報とマスター情報。
/// </summary>
public class UserItemMasterPair {

    /// <summary>
    /// プレイヤーのアバターアイテムデータ
    /// 無い場合は発生しないはずなので、nullチェックしていない。
    /// </summary>
    public UserItemLargeData userItemData;

    /// <summary>
    /// アバターアイテム
    /// nullの可能性もある
    /// </summary>
    public ItemData masterData;

    /// <summary>
    /// Keeps both references as passed. masterData may be null, per its comment.
    /// </summary>
    public UserItemMasterPair(UserItemLargeData userItemData, ItemData masterData) {
        this.userItemData = userItemData;
        this.masterData = masterData;
    }
}
