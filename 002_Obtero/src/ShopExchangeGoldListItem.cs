/*
 * Renders one row of the exchange list for either a gold or a gacha point offer and passes taps on
 * its exchange button to the list's click handling. Taps on the row itself are dropped by the
 * empty OnClick. Awake adds a child object that routes button messages to OnExchangeButtonTap by
 * name.
 */
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using UnityEngine;

[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class ShopExchangeGoldListItem : ListItemBase
{
    [SerializeField]
    private NumberImage _exchangeAmount;

    [SerializeField]
    private NumberImage _coinAmount;

    [SerializeField]
    private GameObject _bonusRoot;

    [SerializeField]
    private NumberImage _bonusCoin;

    [SerializeField]
    private UISprite _iconSprite;

    [SerializeField]
    private UISprite _exchangeIconSprite;

    private readonly string gachaPointSpriteName = "icon_gacha_medium";

    private readonly string goldSpriteName = "icon_gold_medium";

    public override void Awake()
    {
        base.Awake();
        // The prefab wired its exchange button to OnExchangeButtonTap.
        GameObject exchangeButton = new GameObject("_exchangeButton");
        exchangeButton.transform.parent = transform;
        // The method is named as a string, so renaming OnExchangeButtonTap breaks the link without
        // any compile error.
        UIButtonMessage m = exchangeButton.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnExchangeButtonTap";
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        // The sprite is only resized if the load succeeded and the sprite is still enabled when
        // the callback arrives.
        _iconSprite.Show("item_other_thumbs_0", "item_other_thumbs_0", "thumb_item_coin").OnCompleted(delegate(Beltelio.Operation op)
        {
            if (op.Success && _iconSprite.enabled)
            {
                _iconSprite.MakePixelPerfect();
            }
        });
        // Only the exact gold type takes this branch; every other value is cast to the gacha point
        // type.
        if (listItemParam.val.GetType() == typeof(GoldExchangeLargeData))
        {
            _exchangeIconSprite.spriteName = goldSpriteName;
            _exchangeIconSprite.MakePixelPerfect();
            GoldExchangeLargeData goldExchangeLargeData = (GoldExchangeLargeData)listItemParam.val;
            _exchangeAmount.SetNumber(goldExchangeLargeData.gold);
            // Shows the total received, for example coin 100 with bonus 20 as 120; the bonus block
            // appears only when the bonus is above zero.
            _coinAmount.SetNumber(goldExchangeLargeData.coin + goldExchangeLargeData.bonusCoin);
            if (goldExchangeLargeData.bonusCoin > 0)
            {
                _bonusCoin.SetNumber(goldExchangeLargeData.bonusCoin);
                _bonusRoot.SetActive(value: true);
            }
            else
            {
                _bonusRoot.SetActive(value: false);
            }
        }
        else
        {
            _exchangeIconSprite.spriteName = gachaPointSpriteName;
            _exchangeIconSprite.MakePixelPerfect();
            _bonusRoot.SetActive(value: false);
            GachaPointExchangeLargeData gachaPointExchangeLargeData = (GachaPointExchangeLargeData)listItemParam.val;
            _exchangeAmount.SetNumber(gachaPointExchangeLargeData.gachaPoint);
            _coinAmount.SetNumber(gachaPointExchangeLargeData.coin);
        }
    }

    /// <summary>
    /// Left empty so that tapping the row itself does not start an exchange.
    /// </summary>
    public override void OnClick()
    {
    }

    private void OnExchangeButtonTap()
    {
        // The press and release are replayed so the item shows its pressed state, then
        // base.OnClick runs the click handling that the empty override skips for the row.
        OnPress(isPressed: true);
        OnPress(isPressed: false);
        base.OnClick();
    }
}
