/*
 * Fills one row with a gacha's name and its draw count, plus an icon for the item that the row's
 * fielding position selects. Awake wires the icon tap before Setup runs. Setup builds the icon,
 * picks the pitcher or fielder item data and stores the tap delegate. OnTapItemIcon later passes
 * that stored data to the delegate. When no item exists, the icon shows its error state and the
 * root's collider is turned off.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class GachaCountDetailItem : BaseScript
{
    [SerializeField]
    private UILabel _name = null;

    [SerializeField]
    private UILabel _count = null;

    [SerializeField]
    private Transform _itemIconRoot = null;

    private ItemIcon _itemIcon = null;
    private GachaGameItemData _gachaGameItemData = null;
    private OnTapItemIconDelegate _onTapItemIcon = null;

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the item icon
        WireTaps(new GameObject[] { _itemIconRoot.gameObject }, new string[] { "OnTapItemIcon" });
    }

    public void Setup(GachaInfo gachaInfo, FieldingPositionType fieldingPositionType, OnTapItemIconDelegate onTapItemIcon)
    {
        _name.text = gachaInfo.gachaData.name + Localization.instance.Get("gacha_name_suffix");
        _count.text = gachaInfo.userGachaData.drawActionCount.ToString();

        // Create ItemIcon
        _itemIcon = ItemIcon.CreateItemIcon();
        Beltelio.Util.ObjectUtil.Initialize(_itemIcon.transform, _itemIconRoot);

        // Set Item
        _gachaGameItemData = (fieldingPositionType == FieldingPositionType.Pitcher) ? gachaInfo.pitcherGameItemData : gachaInfo.fielderGameItemData;
        if (_gachaGameItemData != null)
        {
            _itemIconRoot.gameObject.AddComponent<TapEffect>();
            _itemIcon.SetGameItemData(_gachaGameItemData.gameItemId, _gachaGameItemData.typeImageNumber);
        }
        else
        {
            // With no item to show, turning off the collider stops the root from receiving taps.
            _itemIconRoot.GetComponent<BoxCollider>().enabled = false;
            _itemIcon.SetErrorData();
        }

        _onTapItemIcon = onTapItemIcon;
    }

    private void OnTapItemIcon()
    {
        // Both guards are needed, because the item can be missing and Setup can be given a null
        // delegate.
        if (_gachaGameItemData == null || _onTapItemIcon == null)
        {
            return;
        }
        _onTapItemIcon(_gachaGameItemData);
    }

    public override void OnDestroy()
    {
        _itemIcon = null;

        _onTapItemIcon = null;

        base.OnDestroy();
    }

    public delegate void OnTapItemIconDelegate(GachaGameItemData gachaGameItemData);
}
