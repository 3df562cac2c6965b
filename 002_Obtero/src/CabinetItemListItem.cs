/*
 * One selectable entry in an item list. SetUp resets the selection and the equipped label. Then,
 * for game item data, it fills the icon, experience slider, max mark and an equipped or
 * equipment-set label. The isSelected setter also shows or hides the select effect, and
 * userGameItemData reads the item back out of the current list parameter.
 */
using UnityEngine;
using Obtero.Models.Data;
using Beltelio;

/// <summary>
/// アイテムリストの個別リストアイテム.
/// ※クリックしたら選択する
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIDragScrollView))]
public class CabinetItemListItem : ListItemBase
{
    #region 内部クラス

    /// <summary>
    /// リストアイテム用Param.
    /// </summary>
    public class Param : ListItemParam
    {
        /// <summary>
        /// The same object is also passed to the base as its data, along with the select and
        /// long-select callbacks.
        /// </summary>
        public UserItemBase userItemData { get; private set; }

        public Param(UserItemBase userItemData, System.Action<object> onSelect, System.Action<object> onLongSelect = null)
            : base(userItemData, onSelect, onLongSelect)
        {
            this.userItemData = userItemData;
        }
    }
    #endregion

    #region インスペクター変数

    /// <summary>
    /// アイテムアイコン
    /// &
    /// 解放状態管理オブジェクト
    /// </summary>
    [SerializeField]
    private ItemIcon _itemIcon = null;

    /// <summary>
    /// 専用装備状態の概観
    /// </summary>
    [SerializeField]
    private EquippedItemStatusDisplay _equippedItemStatus = null;

    /// <summary>
    /// 選択中エフェクト
    /// </summary>
    [SerializeField]
    private SelectEffect _selectEffect = null;

    /// <summary>
    /// 習得率のスライダー
    /// </summary>
    [SerializeField]
    private UISlider _experienceSlider = null;
    /// <summary>
    /// Shown when the item's experience is at its maximum; it is set only where the experience
    /// slider exists.
    /// </summary>
    [SerializeField]
    private GameObject _maxSign = null;

    #endregion

    #region プライベートメンバー

    /// <summary>
    /// 選択状態フラグ
    /// </summary>
    private bool _isSelected = false;

    #endregion

    #region プロパティ

    /// <summary>
    /// 選択時エフェクト
    /// (Tweenで使用するため必要)
    /// </summary>
    public SelectEffect selectEffect
    {
        get { return _selectEffect; }
    }

    /// <summary>
    /// 選択状態のget/set
    /// </summary>
    public bool isSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;
            // The effect's visibility always follows the flag, so set this property rather than
            // the field.
            _selectEffect.gameObject.SetActive(_isSelected);
        }
    }

    /// <summary>
    /// ユーザーのゲームアイテムデータ取得
    /// </summary>
    public UserGameItemLargeData userGameItemData
    {
        get
        {
            // Returns null when no parameter is set, when the parameter is not this class's Param,
            // or when the item is not game item data.
            if (listItemParam == null)
            {
                return null;
            }
            var userItemData = listItemParam as Param;
            if (userItemData == null)
            {
                return null;
            }
            return userItemData.userItemData as UserGameItemLargeData;
        }
    }


    #endregion
    #region virtual関数

    /// <summary>
    /// リストに使用されるアイテムのセットアップ
    /// </summary>
    /// <param name="listItemParam">リストの項目データ(UserItemBaseを使用する)</param>
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        var param = listItemParam as Param;

        // Long taps are turned on for every entry set up here.
        isLongTapEnable = true;

        // 選択フラグを消して、エフェクトを消す
        isSelected = false;

        // The status label is hidden first, so an item that is neither equipped nor in an
        // equipment set shows none.
        if (_equippedItemStatus != null)
        {
            _equippedItemStatus.Hide();
        }

        // データをセットアップ.
        if (param.userItemData is UserGameItemLargeData)
        {
            var itemData = param.userItemData as UserGameItemLargeData;
            _itemIcon.SetGameItemData(itemData);

            if (_experienceSlider != null)
            {
                // The cast to float avoids integer division: 30 of 120 points gives 0.25 rather
                // than 0.
                _experienceSlider.value = (float)itemData.experiencePoint / itemData.gameItem.maxExperiencePoint;
                _maxSign.SetActive(itemData.isMaxExperiencePoint);
            }

            // Being equipped takes precedence over being in an equipment set. Equipped items get
            // label_equiped_main or label_equiped_sub, and only the main one gets the frame.
            if (itemData.isEquipped)
            {
                bool isMain = itemData.IsMainEquiped();
                var spriteName = "label_equiped_" + (isMain ? "main" : "sub");
                Debug.Log("SpriteName:" + spriteName);
                SetEquippedStatus(spriteName, isMain);
            }
            else if (itemData.isRegisteredEquipmentSet)
            {
                SetEquippedStatus("label_equiped_set");
            }
        }
    }

    private void SetEquippedStatus(string spriteName, bool showFrame = false)
    {
        // Does nothing when the entry has no status display.
        if (_equippedItemStatus == null) return;

        _equippedItemStatus.ShowText(spriteName);
        if (showFrame)
        {
            _equippedItemStatus.ShowFrame();
        }
    }
    #endregion

    /// <summary>
    /// ロック状態の時、アイコンを非アクティヴにする.
    /// </summary>
    public void DisplayLockIcon(bool isLocked)
    {
        _itemIcon.isLocked = isLocked;
    }
}
