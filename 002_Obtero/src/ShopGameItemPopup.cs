/*
 * A small pop-up that points at a tapped shop item, shows the item's name and offers detail and
 * equip buttons in front of a full-screen shield. Setup records the item and places the pop-up on
 * the side and at the height of the tapped world position, with an arrow pointing at it. Popup and
 * Close show and hide the pop-up and the shield together. Each button stores an action in
 * _onCloseAction and then calls Close, which runs that action before it may clear the item, so
 * onTapDetail and onTapBuying subscribers receive the item that was shown.
 */
using Beltelio.Scene;
using Obtero.Models.Data;
using UnityEngine;
using System;

/// <summary>
/// 新アイテム表示UIを共通化するためのクラス
/// </summary>
public class ShopGameItemPopup : BaseScript
{
    //==============================
    public delegate void OnTapDetailDelegate(ShopItemDataEntity shopItem);
    public delegate void OnTapBuyingDelegate(ShopItemDataEntity shopItem);
    public delegate void OnTapSellDelegate(UserItemLargeData userItem);
    public delegate void OnTapSellItemDetailDelegate(UserItemBase userItem);

    //==============================
    public event OnTapDetailDelegate onTapDetail;
    public event OnTapBuyingDelegate onTapBuying;

    //==============================
    [SerializeField] private GameObject _pop;
    [SerializeField] private PivotController _popPivot;
    [SerializeField] private Transform _popCenterPos;

    [SerializeField] private Transform _xLeftSidePos;
    [SerializeField] private Transform _xRightSidePos;

    [SerializeField] private UILabel _itemNameLabel;

    [SerializeField] private UISprite _arrowUpSprite;
    [SerializeField] private UISprite _arrowDownSprite;


    [SerializeField] private GameObject _shield;

    [SerializeField] private Button _equipButton;

    //==============================
    private ShopItemDataEntity _shopItemData = null;
    public ShopItemDataEntity shopItemData
    {
        get { return _shopItemData; }
    }

    /// <summary>
    /// Set by a button handler just before Close, and used up once by Close.
    /// </summary>
    private Action _onCloseAction = null;


    public override void Init()
    {
        base.Init();

        // Init shows the pop-up and shield straight away.
        Popup();
    }

    //初期化（PopUp中に裏でアイテム情報が変更されているので、Popし直前に呼び出して常にアイテム情報を最新にするため）
    private void InitArrowSprite()
    {
        _arrowUpSprite.gameObject.SetActive(false);
        _arrowDownSprite.gameObject.SetActive(false);

        _arrowUpSprite.transform.LocalX(0);
        _arrowDownSprite.transform.LocalX(0);
    }

	public void Setup(ShopItemDataEntity itemData, Vector3 worldPosition)
    {
        if (itemData == null)
        {
            // A null item logs an error and leaves the pop-up with its previous item and layout.
            Debug.LogError("Invalid Argment.");
            return;
        }

        // The arrows are reset first, because the previous Setup left one of them active and
        // moved.
        InitArrowSprite();

        _shopItemData = itemData;

        PopupSpriteSetUp(worldPosition);

        _itemNameLabel.text = itemData.GetName();
    }

    //常に最新の情報にするためにPopUp直前に呼ぶ
    private void PopupSpriteSetUp(Vector3 worldPosition)
    {

        // The pop-up goes to the right-side anchor when the tap is right of centre, and to the
        // left one otherwise. Example: with the centre at x 0, a tap at x 1.5 uses the right
        // anchor and a tap at exactly x 0 uses the left.
        float xPosition = _popCenterPos.position.x < worldPosition.x ? _xRightSidePos.position.x : _xLeftSidePos.position.x;
        UISprite arrowSprite = null;

        // A tap below centre pivots the pop-up down and uses the down arrow; a tap at or above
        // centre pivots it up and uses the up arrow.
        if (worldPosition.y < _popCenterPos.position.y)
        {
            _popPivot.pivotY = PivotController.PivotY.Down;
            arrowSprite = _arrowDownSprite;
        }
        else
        {
            _popPivot.pivotY = PivotController.PivotY.Up;
            arrowSprite = _arrowUpSprite;
        }

        // The pivot is applied before the position is set, so the pop-up is placed by its new
        // pivot.
        _popPivot.SetPivotByChildren();

        _pop.transform.position = new Vector3(xPosition,
                                             worldPosition.y,
                                             transform.position.z);

        // Only the arrow's world x follows the tap, so the arrow points at the item while the
        // pop-up itself sits at an anchor side.
        arrowSprite.transform.WorldX(worldPosition.x);

        arrowSprite.gameObject.SetActive(true);

    }

    public void Popup()
    {
        _pop.gameObject.SetActive(true);
        _shield.gameObject.SetActive(true);
    }


    //clearDataがfalseだとまだ使うものがなるべく残りやすくなる
    public void Close(bool clearData = true)
    {
        _pop.gameObject.SetActive(false);
        _shield.gameObject.SetActive(false);

        // The stored action runs before the item is cleared, so the detail and equip handlers can
        // still read _shopItemData.
        if (_onCloseAction != null)
        {
            _onCloseAction();
            _onCloseAction = null;
        }

        // With clearData false, the item stays set after closing.
        if (clearData)
        {
            _shopItemData = null;
        }
    }

    /// <summary>
    /// 詳細ボタン
    /// </summary>
    void OnTapDetailButton()
    {
        _onCloseAction = () =>
        {
            if (onTapDetail != null)
            {
                onTapDetail(_shopItemData);
            }
        };

        Close();

    }

    /// <summary>
    /// 装着ボタンタップ
    /// </summary>
    void OnTapEquipButton()
    {
        _onCloseAction = () =>
        {
            if (onTapBuying != null)
            {
                onTapBuying(_shopItemData);
            }

        };

        Close();

    }

    /// <summary>
    /// シールドボタンタップ
    /// </summary>
    void OnTapShield()
    {
        // A shield tap drops any pending action, so closing notifies no subscriber.
        _onCloseAction = null;

        Close();

    }


}
