/*
 * Typed list-item parameter that passes the cutie item entity to the base and also keeps it as a
 * settable property, which CutieItemListItem reads and UpdateData replaces.
 */
using Obtero.Models.Data;
using System;

/// <summary>
/// 描画するアイテムのパラメータ構造体
/// </summary>
public class CutieItemListItemParam : ListItemParam
{
    public CutieItemListItemParam(CutieItemEntity cutieItemEntity, Action<object> onSelect, Action<object> onLongSelect = null)
        : base(cutieItemEntity, onSelect, onLongSelect)
    {
        this.cutieItemEntity = cutieItemEntity;
    }
    public CutieItemEntity cutieItemEntity { get; set; }
}
