/*
 * Displays one game item in the training room list and decides whether tapping it does anything.
 * SetUp stores the parameter and then fills the icon, the experience text and the equipped status.
 * The parameter's tap callback is swapped for this entry's own gate. Grayed-out entries lose the
 * original callback, so tapping them does nothing. Entries with an error message show a dialog
 * instead of passing the tap on.
 */
using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

[RequireComponent(typeof(BoxCollider), (typeof(UIDragScrollView)))]
public class TrainingRoomItemListItem : ListItemBase { 
    [SerializeField]
    private ItemIcon _itemIcon = null;
    [SerializeField]
    private NumberImage _itemExpNum = null;
    [SerializeField]
    private GameObject _experiencePointRoot = null;
    [SerializeField]
    private EquippedItemStatusDisplay _equippedItemStatus = null;
    [SerializeField]
    private UISprite _equippedTxtSprite = null;

    /// <summary>
    /// The caller's tap callback. GrayOut sets it to null, so a grayed entry ignores taps.
    /// </summary>
    private System.Action<object> _onSelect;

    private bool _isChangeItemList = true;
    /// <summary>
    /// When this is not empty, a tap shows this message and the caller's callback is not run.
    /// </summary>
    private string _errorMessage = string.Empty;

    public class Param : ListItemParam {
        public bool isChangeItemList;

        public Param(UserGameItemLargeData gameItem, bool isFromChange
            , System.Action<object> callback
            , System.Action<object> onLongSelect) : base(gameItem, callback, onLongSelect) {
            this.isChangeItemList = isFromChange;
        }
    }

    /// <summary>
    /// Shortcut that builds a Param without a long-tap callback.
    /// </summary>
    public void SetUp(UserGameItemLargeData gameItem, System.Action<object> callback, bool isFromChange) {
        _isChangeItemList = isFromChange;
        SetUp(new Param(gameItem, isFromChange, callback, null));
    }
    #region ListItemBase
    public override void SetUp(ListItemParam listItemParam) {
        base.SetUp(listItemParam);

        UpDateListItem();
    }
    #endregion

    private void UpDateListItem() {
        // With no parameter, the entry shows an error icon and zero experience and hides the
        // equipped status.
        if (listItemParam == null) {
            _itemIcon.SetErrorData();
            _itemExpNum.SetNumber(0);
            _equippedItemStatus.Hide();
            return;
        }
        var param = listItemParam as Param;

        _onSelect = param.onSelect;
        // Whatever calls param.onSelect now reaches OnSelectItem first, which decides whether the
        // saved callback runs.
        param.onSelect = OnSelectItem;

        _isChangeItemList = param.isChangeItemList;
        UserGameItemLargeData gameItem = listItemParam.val as UserGameItemLargeData;

        _itemIcon.isDisplayLockIcon = true;

        _itemIcon.SetGameItemData(gameItem);

        _equippedItemStatus.Setup(gameItem);

        // Cleared on every setup so a message from an earlier item is not kept.
        _errorMessage = string.Empty;

        bool isEquipped = false;

        // Change-list checks, in order: an equipped item or one in an equipment set is grayed and
        // marked as equipped; otherwise an item below maximum experience is grayed; otherwise a
        // locked item stays selectable but shows an error. An unlocked, unequipped item at maximum
        // experience passes every check.
        if (_isChangeItemList) {
            isLongTapEnable = true;
            _experiencePointRoot.SetActive(true);

            // Shows the current and maximum experience separated by a slash, for example 120/300.
            _itemExpNum.SetNumberFormat(gameItem.experiencePoint + "/" + gameItem.gameItem.maxExperiencePoint);

            // Fully opaque here; GrayOut lowers alpha to 128.
            _itemExpNum.color = new Color32(66, 0, 0, 255);
            if (gameItem.isEquipped || gameItem.isRegisteredEquipmentSet) {
                GrayOut();
                isEquipped = true;
            } else if (!gameItem.isMaxExperiencePoint) {
                GrayOut();
            } else if (gameItem.isLocked) {
                _errorMessage = Localization.instance.Get("training_room_error_locked");
            }

        } else {
            isLongTapEnable = false;
            _experiencePointRoot.SetActive(false);
            // In the other list, only items whose extension slots are full are grayed.
            if (gameItem.IsFullExtensionSlot()) {
                GrayOut();
            }
        }

        // isEquipped is set only in the change branch, so the equipped label never shows in the
        // other list.
        if(_equippedTxtSprite != null) _equippedTxtSprite.gameObject.SetActive( isEquipped );

    }

    private void GrayOut() {
        // Passing true also recolors inactive children.
        var colors = GetComponentsInChildren<ColorSelector>(true);
        for (int i = 0; i < colors.Length; i++) {
            colors[i].ColorName = "btn_disable";
        }
        _itemExpNum.color = new Color32(66, 0, 0, 128);
        _onSelect = null;
    }

    private void OnSelectItem(object obj) {
        if (!string.IsNullOrEmpty(_errorMessage)) {
            Singleton<SystemMessageManager>.Instance.OpenDialog(
                Localization.instance.Get("training_room_error_title_game_item"),
                _errorMessage);
            return;
        }
        if (_onSelect != null) {
            _onSelect(obj);
        }
    }

}
