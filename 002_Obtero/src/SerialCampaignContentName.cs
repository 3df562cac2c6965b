/*
 * List item that shows the incentive name of the SerialCampaignIncentiveLargeData passed in as the
 * item's value.
 */
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// 連続ログインキャンペーンのコンテンツ名の表示部分
/// </summary>
public class SerialCampaignContentName : ListItemBase
{
    // コンテンツ名のテキスト
    [SerializeField]
    UILabel _contentName;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        var cslid = (listItemParam.val as SerialCampaignIncentiveLargeData);
        _contentName.text = cslid.incentiveName;
    }
}
