/*
 * Shows a special reward slot: the item icon with its amount when the drop is an item, otherwise
 * an error icon and a count of 0.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models;
using static Obtero.Const;
using Obtero;
using Obtero.Models.State;

/// <summary>
/// 獲得物特別リザルト表示
/// </summary>
public class DungeonResultGoodsListItem : MonoBehaviour
{
  [SerializeField]
  private ItemIcon _goodsIcon;
  [SerializeField]
  private NumberImage _getNum;

  public void Setup(DungeonDropItemData dropItem)
  {
    // dropItemがあり、かつアイテムの場合
    if ((dropItem != null) && (dropItem.productType == ProductType.Item))
    {
      _goodsIcon.SetItemData(dropItem.productNumber, 1);
      _getNum.SetNumber(dropItem.amount);
    }
    else
    {
      _goodsIcon.SetErrorData(1);
      _getNum.SetNumber(0);
    }
  }
}
