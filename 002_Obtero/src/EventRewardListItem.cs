/*
 * Reward row that extends the event product row with a got marker. The param carries an isGet flag
 * alongside the product data, and SetUp shows the marker from that flag after the base row is set
 * up.
 */
using UnityEngine;

using Obtero.Models.Data;
using static Obtero.Const;

public class EventRewardListItem : EventProductListItem
{
    public class EventRewardListItemParam : EventProductListItemParam
    {
        public bool isGet;

        public EventRewardListItemParam(EventExplanationSectionProductLargeData productData, ListDelegate onTapItemIcon, bool isGet)
            : base(productData, onTapItemIcon)
        {
            this.isGet = isGet;
        }

        public EventRewardListItemParam(EventSectionProductBase productEntityData, ListEntityDelegate onTapItemIconEntity, bool isGet)
            : base(productEntityData, onTapItemIconEntity)
        {
            this.isGet = isGet;
        }

        /// <summary>
        /// Title rows keep isGet at its default of false.
        /// </summary>
        public EventRewardListItemParam(string title)
            : base(title)
        {
        }
    }

    [SerializeField]
    private GameObject _getIcon;

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        EventRewardListItemParam param = (EventRewardListItemParam)listItemParam;
        // The marker object is optional on the prefab; without it only the base setup runs.
        if(param != null && _getIcon != null)
        {
            _getIcon.SetActive(param.isGet);
        }
    }
}
