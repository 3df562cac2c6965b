/*
 * List row that shows a mission award item icon with an amount badge, reading its data from a
 * MissionAwardItemIconListItemParam.
 */
using Obtero.Models.Data;
using UnityEngine;

public class MissionAwardItemIconListItem : ListItemBase
{
    [SerializeField] private ItemIcon _itemIcon;
    [SerializeField] private NumberImage _amountNumberImage;

    public MissionAwardLargeData misssionAwardItemData
    {
        get
        {
            // Returns null when no param is set or when the param is another ListItemParam type.
            if (listItemParam == null)
                return null;
            var itemParam = listItemParam as MissionAwardItemIconListItemParam;
            if (itemParam == null)
                return null;

            return itemParam.missionAwardItemData;
        }
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        var param = (MissionAwardItemIconListItemParam)listItemParam;
        
        if (param == null) return;
        
        // With no award data the icon is left as it was and only the badge is hidden.
        if (param.missionAwardItemData == null)
        {
            _amountNumberImage.gameObject.SetActive(false);
            return;
        }

        if (param.missionAwardItemData != null)
        {
            var data = param.missionAwardItemData;
            _itemIcon.SetData(data);
            // The count badge appears only for amounts above 1; a single item shows the icon
            // alone.
            if (data.amount > 1)
            {
                _amountNumberImage.gameObject.SetActive(true);
                _amountNumberImage.SetNumber(data.amount);
            }
            else
            {
                _amountNumberImage.gameObject.SetActive(false);
            }
        }
    }

}
