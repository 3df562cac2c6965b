/*
 * List row with a selection marker: selectPointer's active state shows selection, and each SetUp
 * clears it so a reused row starts unselected.
 */
using UnityEngine;

/// <summary>
/// 選択状態の視覚的な変化のあるリスト
/// </summary>
public class ListItemSelectBase : ListItemBase
{
    [SerializeField] protected GameObject selectPointer;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        Select(false);
    }

    /// <summary>
    /// 選択状態を切り替える
    /// </summary>
    /// <param name="isSelect"></param>
    public virtual void Select(bool isSelect)
    {
        selectPointer.SetActive(isSelect);
    }
}
