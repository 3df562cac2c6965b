/*
 * Holds the equipped game items for the bat, glove and spike slots. It exposes each slot's id with
 * 0 for an empty slot, makes shallow copies, and lists the filled slots.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// 装備しているゲームアイテム
/// </summary>
public class UserEquippedItemsData {

	/// <summary>
	/// 装備品：バット
	/// </summary>
	public UserGameItemLargeData bat;

	/// <summary>
	/// 装備品：グローブ
	/// </summary>
	public UserGameItemLargeData glove;
	
	/// <summary>
	/// 装備品：スパイク
	/// </summary>
	public UserGameItemLargeData spike;

    /// <summary>
    /// バットゲームアイテムのIDまたは0。
    /// </summary>
    public long batId { get { return bat != null ? bat.id : 0; } }

    /// <summary>
    /// グローブゲームアイテムのIDまたは0。
    /// </summary>
    public long gloveId { get { return glove != null ? glove.id : 0; } }

    /// <summary>
    /// スパイクゲームアイテムのIDまたは0。
    /// </summary>
    public long spikeId { get { return spike != null ? spike.id : 0; } }

    /// <summary>
    /// コンストラク。
    /// </summary>
    public UserEquippedItemsData(
                                    UserGameItemLargeData bat
                                    , UserGameItemLargeData glove
                                    , UserGameItemLargeData spike) {
        this.bat = bat;
        this.glove = glove;
        this.spike = spike;
    }

    public UserEquippedItemsData Clone() {
        // A shallow copy: the new container refers to the same three item objects.
        return new UserEquippedItemsData(bat, glove, spike);
    }

    /// <summary>
    /// List化。
    /// </summary>
    public List<UserGameItemLargeData> ToList() {
        // Adds only non-null slots, in the order bat, glove, spike. With only a glove and spike
        // equipped, the list has two entries, glove first.
        List<UserGameItemLargeData> list = new List<UserGameItemLargeData>();
        if (bat != null) {
            list.Add(bat);
        }
        if (glove != null) {
            list.Add(glove);
        }
        if (spike != null) {
            list.Add(spike);
        }
        return list;
    }

}
