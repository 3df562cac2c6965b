/*
 * Fills one row of the practice list from a PracticeStatusEntity. SetUp looks up the practice in
 * the practice state and switches between the locked and unlocked layouts. For unlocked rows,
 * SetItemImage puts the collection's items into the icon slots and greys out items the user does
 * not own. The icon table is repositioned at once only when the row is active in the hierarchy;
 * otherwise a flag is set, and Init consumes it later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Models.State;
using Obtero.Service;
using Obtero;

public class PracticeListStageItem : ListItemBase
{
    [SerializeField]
    private GameObject _lockedObj;

    [SerializeField]
    private GameObject _unlockObj;

    [SerializeField]
    private GameObject _newIcon;

    [SerializeField]
    private UILabel _practiceName;

    [SerializeField]
    private NumberImage _physicalCost;

    [SerializeField]
    private UITable _goodsIconsTable;

    [SerializeField]
    private ItemIcon[] _goodsItemIcons;

    [SerializeField]
    private UISprite _background;

    [SerializeField]
    private UILabel _lockedDescription;

    [SerializeField] UIAtlas _commonAtlas;

    //コレクションアイテムのid
    private int _collectionId;
    //要素を追加したので、初期表示時にリポジションが必要
    private bool _pointRepositionRequired;

    public override void Init()
    {
        base.Init();
        // This runs the reposition that SetItemImage put off because the row was inactive.
        // Clearing the flag keeps later Init calls from repositioning again.
        if (_pointRepositionRequired)
        {
            _goodsIconsTable.Reposition();
            _pointRepositionRequired = false;
        }
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        PracticeState state = PracticeServiceGenerated.New().GetState();

        // The item's val must be a PracticeStatusEntity; any other type makes this cast throw
        // InvalidCastException.
        PracticeStatusEntity param = (PracticeStatusEntity)listItemParam.val;
        PracticeLargeData practice = state.GetPracticeData(param.practiceId);
        // SetItemImage reads the collection list by this id. It is stored even for locked rows,
        // where SetItemImage is not called.
        _collectionId = practice.collectionId;

        bool isLocked = param.status == PracticeStatusExt.Status.Locked;
        _lockedObj.SetActive(isLocked);
        _unlockObj.SetActive(!isLocked);

        if (isLocked)
        {
            _lockedDescription.text = param.GetLockedInfo().message;
        }
        else
        {
            _practiceName.text = practice.name;
            _physicalCost.SetNumber(practice.necessaryPhysical);

            SetItemImage();
        }

        //新着の時だけ表示
        _newIcon.SetActive(param.status == PracticeStatusExt.Status.New);
    }

    /// <summary>
    /// 取得させたいアイテムのIconをセット
    /// </summary>
    public void SetItemImage()
    {
        List<CollectionItemData> collectionItemList = MasterDataManager.GetCollectionItemList(_collectionId);

        // Shows at most one item per icon slot: 5 items with 3 slots shows the first 3, while 2
        // items with 3 slots shows 2 and the loop below hides the third slot.
        int showItemCount = Mathf.Min(collectionItemList.Count, _goodsItemIcons.Length);
        for (int i = 0; i < showItemCount; ++i)
        {
            _goodsItemIcons[i].gameObject.SetActive(true);
            int itemId = collectionItemList[i].itemId;

            ItemIcon itemIcon = _goodsItemIcons[i];
            itemIcon.gameObject.SetActive(true);
            itemIcon.SetItemData(itemId, 1);

            //まだ所持してないアイテムはグレーアウト
            bool has = MyUserData.Instance.IsGotItem(itemId);
            itemIcon.iconColor = has ? Color.white : ColorSelector.GetColorByName("icon_disable_collection");

        }

        //あまった分はオフ
        for (int i = showItemCount; i < _goodsItemIcons.Length; ++i)
        {
            _goodsItemIcons[i].gameObject.SetActive(false);
        }

        //widget再計算
        if (gameObject.activeInHierarchy)
        {
            // Reposition only while the row is active in the hierarchy; otherwise the flag set
            // below leaves the work to Init.
            _goodsIconsTable.Reposition();
            _pointRepositionRequired = false;
        }
        else
        {
            _pointRepositionRequired = true;
        }
    }
}
