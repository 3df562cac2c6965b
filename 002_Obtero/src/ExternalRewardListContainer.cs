/*
 * A list container that adds external reward rows under its item table. Only a CAR row is ever
 * added, and only when IsUserShownCAR holds, so a call may add nothing. PurchaseGoldList derives
 * from it and calls CreateExternalRewardListItems after its own rows.
 */
using static Obtero.Const;
using UnityEngine;

/// <summary>
/// ExternalRewardリストコンテナ
/// </summary>
public class ExternalRewardListContainer : ListContainerBase
{
    [SerializeField]
    private ExternalRewardListItem _externalRewardListItemPrafab;

    /// <summary>
    /// アイテム商品オブジェクト生成
    /// </summary>
    /// <returns></returns>
    private ExternalRewardListItem GenerateExternalRewardListItem()
    {
        var listItemObj = NGUITools.AddChild(itemContainerTable.gameObject, _externalRewardListItemPrafab.gameObject);
        var listItem = listItemObj.GetComponent<ExternalRewardListItem>();

        return listItem;
    }

    /// <summary>
    /// リストアイテム追加
    /// </summary>
    public void CreateExternalRewardListItems(bool reposition)
    {
        if (ExternalRewardManager.IsUserShownCAR())
        {
            var listItem = GenerateExternalRewardListItem();
            var param = new ExternalRewardListItem.Param(ExternalRewardListItem.RewardType.CAR);
            CreateListItem(listItem, reposition).SetUp(param);
        }

    }
}
