/*
 * Shows one medal-exchange row: the icon of the incentive the exchange gives and the medal cost,
 * both read from the exchange in the row's Param.
 */
using Obtero.Models.Data;
using UnityEngine;

public class CollectionMedalExchangeListItem : ListItemBase
{
    public class Param : ListItemParam
    {
        /// <summary>
        /// The exchange is the base param's data, next to the select callback, and it is also
        /// stored in the typed property that SetUp reads.
        /// </summary>
        public Param(MedalExchangeLargeData exchange, System.Action<object> onSelect)
            : base(exchange, onSelect, null)
        {
            this.exchange = exchange;
        }

        public MedalExchangeLargeData exchange { get; private set; }
    }

    [SerializeField]
    private ItemIcon _itemIcon;

    [SerializeField]
    private NumberImage _requireAmountLabel;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        var param = (Param)listItemParam;

        var exchange = param.exchange;

        var incentive = exchange.GetIncentiveData(); // 交換できるDasItem
        _itemIcon.SetData(incentive);

        _requireAmountLabel.SetNumber(exchange.medalAmount); // 消費メダル数
    }
}
