/*
 * A list row for one gold pack that shows its icon, gold amount, price and any bonus, and asks its
 * owner to buy it on tap. The two-argument SetUp wraps the market data in a ListItemParam and runs
 * the overriding SetUp, which calls UpdateDisplay; it then stores the buy handler. UpdateDisplay
 * starts with the icon and bonus hidden and fills them only when the parameter holds
 * MarketItemLargeData.
 */
using System;
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Assets;

/// <summary>
/// ゴールド購入のリストアイテム
/// </summary>
//UITableの子孫に指定
[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class PurchaseGoldListItem : ListItemBase
{
    #region Delegate

    public delegate void OnRequestBuyingDelegate(MarketItemLargeData target);

    #endregion

    #region Events

    #endregion

    #region Properties

    public OnRequestBuyingDelegate onRequestBuying { get; set; }

    #endregion

    #region UnityField

    [SerializeField]
    private UISprite _goldIcon;

    [SerializeField]
    private NumberImage _goldAmount;

    [SerializeField]
    private NumberImage _price;

    [SerializeField]
    private GameObject _bonusRoot;
    [SerializeField]
    private NumberImage _bonusAmount;

    #endregion

    public override void Awake()
    {
        base.Awake();
        // The prefab wired its buy button to OnTapBuy.
        GameObject buyButton = new GameObject("_buyButton");
        buyButton.transform.parent = transform;
        UIButtonMessage m = buyButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapBuy";
    }

    public void SetUp(MarketItemLargeData marketData, OnRequestBuyingDelegate onRequestBuying)
    {
        // タグ「GameSceneOriginal」通常ゲーム機能の開発に共通作業の追加により、
        // 他メソッドが単純に処理を共通化できるように必要な事前処理を追加する。
        SetUp(new ListItemParam(marketData, null, null));

        this.onRequestBuying = onRequestBuying;
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
		// Initialize
		_goldIcon.enabled = false;
		_bonusRoot.SetActive(false);

        MarketItemLargeData castedGold = null;

        if (listItemParam != null)
        {
            castedGold = listItemParam.val as MarketItemLargeData;

            if (castedGold != null)
            {
				_goldIcon.enabled = true;
				_goldIcon.Show("item_other_thumbs_0", "item_other_thumbs_0", SpriteNameUtil.GetGoldIconName(castedGold.amount)).OnCompleted(op =>
                {
                    // The icon load finishes later. The icon is resized only if loading succeeded
                    // and the icon is still enabled, for example not hidden again by a newer
                    // UpdateDisplay.
                    if (op.Success && _goldIcon.enabled)
                    {
                        _goldIcon.MakePixelPerfect();
                    }
                });

                _goldAmount.SetNumber(castedGold.amount);

                _price.SetNumber((long)castedGold.price);
				
				int bonusAmount = castedGold.bonusAmount;
				// A bonus of 0 or less keeps the bonus root hidden.
				if (0 < bonusAmount)
				{
					_bonusRoot.SetActive(true);
					_bonusAmount.SetNumber(bonusAmount);
				}
            }
        }
    }

    private void OnTapBuy()
    {
        if (onRequestBuying != null)
        {
            // Passes null if the parameter does not hold market data.
            onRequestBuying(this.listItemParam.val as MarketItemLargeData);
        }
    }
}
