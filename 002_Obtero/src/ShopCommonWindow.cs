/*
 * Runs a modal shop window that takes one item through an input, a confirm and a result step, for
 * either buying or selling. The static Open methods pack their arguments into a Param that the
 * scene manager passes to InitWithParam. InitWithParam reads the price, held count and unit size
 * from whatever data type was passed, then computes the largest amount the counter may reach.
 * ChangeStep looks up the current mode's ViewParam for the step and rebuilds the buttons, the
 * balloon line, the bottom panels and the balance from the shared fields. Buy and sell buttons
 * send a ShopServiceGenerated request; its success callback fills the result fields and moves to
 * Result. Each request failure instead stores its error handling in _onError, which OnClose runs
 * after the window closes.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class ShopCommonWindow : WindowSceneRoot
{
    /// <summary>
    /// Selects which step table GetViewParamDictionary returns and which amount caption the Input
    /// step shows.
    /// </summary>
    public enum Mode
    {
        Purchase,
        Sell,
    }

    /// <summary>
    /// The two mode tables hold different steps: Purchase has Input, Confirm and Result, and Sell
    /// has Confirm and Result. None has no entry in either table. ChangeStep's dictionary lookup
    /// throws for any step missing from the current mode's table.
    /// </summary>
    public enum Step
    {
        None,
        Input,
        Confirm,
        Result,
    }

    [SerializeField]
    private ItemIcon _itemIcon;

    [SerializeField]
    private NumberImage _unitAmountNumber;

    [SerializeField]
    private ShopCommonBalloon _balloon;

    [SerializeField]
    private TypingText _messageText;

    [SerializeField]
    private UILabel _amountUnit;

    [SerializeField]
    private NumberImage _amountNumber;

    [SerializeField]
    private CharacterPicture _character;

    [SerializeField]
    private ShopCommonBottomHavingMoney _havingMoneyView;

    [SerializeField]
    private ShopCommonBottomCaption _caption;

    /// <summary>
    /// Pool of button views reused across steps; SetButton fills the first entries from the step's
    /// ButtonParams and hides the rest.
    /// </summary>
    [SerializeField]
    private List<Button> _buttons;

    [SerializeField]
    private UITable _buttonTable;

    /// <summary>
    /// Amount stepper whose changes reach OnChangeAmount through the event receiver wired in Awake;
    /// the value it reports is an item count, which OnChangeAmount turns into units.
    /// </summary>
    [SerializeField]
    private StepCounter _counter;

    [SerializeField]
    private ShopCommonBottomPrice _priceView;

    [SerializeField]
    private ShopCommonBottomConfirmNumber _confirmView;

    [SerializeField]
    private ShopCommonResultView _resultView;

    /// <summary>
    /// Number of purchase units requested. InitWithParam seeds it straight from the caller's
    /// amount, and OnChangeAmount later derives it from the counter. Prices multiply it by
    /// _dataPrice; the confirm view multiplies it by _dataUnitAmount to show an item count.
    /// </summary>
    private long _requireAmount = 1;

    private Action _onComplete;

    private Action _onExecute;

    private Action _onPurchaseCurrency;

    /// <summary>
    /// Called with the replaced and the newly equipped avatar items after equipping succeeds; when
    /// it is null, the equip button just closes the window.
    /// </summary>
    private BuyAndEquipDelegate _onEquip;

    /// <summary>
    /// Deferred error handler. Each failure callback stores a closure here and closes the window;
    /// OnClose runs it once, clears it and skips _onComplete.
    /// </summary>
    private Action _onError;

    private Mode _mode;

    private Step _step;

    /// <summary>
    /// The current step's entry from the mode table; ChangeStep sets it, and SetButton and
    /// ShowSerif read it.
    /// </summary>
    private ViewParam _viewParam;

    private Dictionary<Step, ViewParam> _purchaseViewParamDict;

    private Dictionary<Step, ViewParam> _sellViewParamDict;

    /// <summary>
    /// Count held before the transaction; forced to zero for multi items, whose contents are
    /// checked entry by entry instead.
    /// </summary>
    private long _havingAmount;

    /// <summary>
    /// Held count after the transaction, as the success callback reports or rereads it; the result
    /// view shows it beside _havingAmount.
    /// </summary>
    private long _resultAmount;

    /// <summary>
    /// Balance of the item's currency (gold when _dataIsGold, otherwise coin), read once in
    /// InitWithParam; _resultMoney holds the balance after a success, and SetupHavingMoney shows
    /// both on Result.
    /// </summary>
    private long _havingMoney;

    private long _resultMoney;

    /// <summary>
    /// Items returned by a purchase, an item sale or a game item sale; EquipItem walks them. Sales
    /// of extensions, cutie items and skill books set it to null.
    /// </summary>
    private List<ItemBase> _resultItems;

    /// <summary>
    /// Set only by success callbacks; OnClose calls _onComplete only when this is true.
    /// </summary>
    private bool _isComplete;

    /// <summary>
    /// Keeps ShowSerif silent until OnPopupCompleted sets it; that handler then plays the current
    /// step's line.
    /// </summary>
    private bool _isPopupComplete;

    /// <summary>
    /// Kept so that Purchase, Sell and the Sell confirm layout can branch on the runtime type of
    /// the passed data.
    /// </summary>
    private Param _param;

    /// <summary>
    /// For shop data this and _dataId come from separate getters; for owned data both hold the
    /// owned record's id.
    /// </summary>
    private long _shopItemId;

    private long _dataId;

    private int _dataPrice;

    /// <summary>
    /// Selects gold over coin for balances, the price display and the shortage dialog; every
    /// owned-data branch in InitWithParam sets it to false.
    /// </summary>
    private bool _dataIsGold;

    /// <summary>
    /// Items delivered per purchase unit; the counter is set up with it and the maximum is rounded
    /// down to a multiple of it. Every owned-data branch uses 1.
    /// </summary>
    private int _dataUnitAmount;

    /// <summary>
    /// Upper bound handed to the counter. InitWithParam computes it from the balance, the room left
    /// under the holding cap and the multi-item contents.
    /// </summary>
    private long _maxRequireAmount;

    private string _dataName;

    private string _dataExplanation;

    /// <summary>
    /// True only for single-item purchases of avatar items; it switches the Result line and
    /// buttons, and _canEquipAvatarScene, taken from the caller, adds the equip button.
    /// </summary>
    private bool _canEquipAvatar;

    private bool _canEquipAvatarScene;

    public static readonly Color MONEY_RESULT_INCREASE = new Color32(byte.MaxValue, 102, 0, byte.MaxValue);

    public static readonly Color MONEY_RESULT_DECREASE = new Color32(153, 51, 204, byte.MaxValue);

    /// <summary>
    /// Price view position captured in Awake; Input and the Purchase confirm layout restore it
    /// because the Sell confirm layout for non-item data moves the view to x=0.
    /// </summary>
    private Vector3 _priceViewBasePosition;

    /// <summary>
    /// Set when Input is shown. It lets the Confirm cancel button return to Input, so a window
    /// opened straight at Confirm closes instead.
    /// </summary>
    private bool _canBackToInput;

    /// <summary>
    /// Message returned by a sale callback; when it is non-empty it replaces the standard Sell
    /// result line. Sell clears it before each request.
    /// </summary>
    private string _overflowMessage;

    /// <summary>
    /// Marks shop data that bundles several entries from MasterDataManager.GetMultiItemById; limits
    /// are then checked per entry and the amount widgets are hidden.
    /// </summary>
    private bool _isMultiItem;

    /// <summary>
    /// Adds the window scene with a Purchase Param; requestAmount seeds _requireAmount and step
    /// picks the first step shown.
    /// </summary>
    public static void OpenPurchase(object data, int requestAmount, Step step = Step.Input, Action onExecute = null, BuyAndEquipDelegate onEquip = null, Action onComplete = null, Action onPurchaseCurrency = null, bool canEquipAvatarScene = false)
    {
        SceneManager.Instance.AddScene<ShopCommonWindow>(null, new Param(Mode.Purchase, data, requestAmount, step, onExecute, onEquip, onComplete, onPurchaseCurrency, canEquipAvatarScene));
    }

    /// <summary>
    /// The Sell Param carries no equip or currency callback, so _onEquip and _onPurchaseCurrency
    /// stay null; step needs an entry in the Sell table, which means Confirm or Result.
    /// </summary>
    public static void OpenSell(object data, long amount, Step step = Step.Input, Action onExecute = null, Action onComplete = null)
    {
        SceneManager.Instance.AddScene<ShopCommonWindow>(null, new Param(Mode.Sell, data, amount, step, onExecute, null, onComplete));
    }

    /// <summary>
    /// Wires the counter, pads the button pool and builds both step tables. The table lambdas read
    /// fields when they are called, not when they are built, so they show whatever InitWithParam
    /// loaded last.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The prefab held two buttons in the button table (a step shows one or two), and its counter reported here.
        _counter.eventReceiver = gameObject; _counter.methodName = "OnChangeAmount";
        // Adds child buttons under the table, each named by its index, until the pool holds two,
        // because the widest steps need two slots.
        while (_buttons.Count < 2) { Button addedButton = NGUITools.AddChild<Button>(_buttonTable.gameObject); addedButton.name = "_button" + _buttons.Count; _buttons.Add(addedButton); }
        // Each table is built only when still null, so running Awake again keeps the existing
        // tables.
        if (_purchaseViewParamDict == null)
        {
            _purchaseViewParamDict = new Dictionary<Step, ViewParam>
            {
                {
                    Step.Input,
                    new ViewParam(
                        () => { return _dataExplanation; },
                        () =>
                        {
                            // The confirm button is built through GetBuyButton, so the possession
                            // cap disables it on Input as well as on Confirm.
                            var confirmButton = GetBuyButton("window-shop_btn_txt_korenishimasu", () => { ChangeStep(Step.Confirm); });
                            return new[]
                            {
                                new Button.ButtonParams("txt_shop_cancel_1", () => { Close(); }, SeId.Button, false, null, "btn_l_blue", null),
                                confirmButton
                            };
                        })
                },
                {
                    Step.Confirm,
                    new ViewParam(
                        () => { return Localization.instance.Get("shop_common_purchase_confirm_serif"); },
                        () =>
                        {
                            return new[]
                            {
                                new Button.ButtonParams("window-shop_btn_txt_yappari", () =>
                                {
                                    // Tells a window that passed through Input apart from one
                                    // opened directly at Confirm.
                                    if (_canBackToInput)
                                    {
                                        ChangeStep(Step.Input);
                                    }
                                    else
                                    {
                                        Close();
                                    }
                                }, SeId.Button, false, null, "btn_l_blue", null),
                                GetBuyButton("window-shop_btn_txt_buy", Purchase)
                            };
                        })
                },
                {
                    Step.Result,
                    new ViewParam(
                        () =>
                        {
                            // Avatar purchases pick one of two lines depending on whether the
                            // caller allows equipping here; every other item uses a single line.
                            if (_canEquipAvatar)
                            {
                                var key = !_canEquipAvatarScene ? "shop_common_purchase_result_serif_avatar_item_event" : "shop_common_purchase_result_serif_avatar_item";
                                return Localization.instance.Get(key);
                            }
                            return Localization.instance.Get("shop_common_purchase_result_serif_other_item");
                        },
                        () =>
                        {
                            if (_canEquipAvatar)
                            {
                                Button.ButtonParams[] btns =
                                {
                                    new Button.ButtonParams("window-shop_btn_txt_hokanomo", () => { Close(); }, SeId.Button, false, null, "btn_l_blue", null)
                                };
                                // The equip button is appended only when the caller's scene allows
                                // equipping, which grows the array from one entry to two.
                                if (_canEquipAvatarScene)
                                {
                                    var equipBtn = new Button.ButtonParams("btn_txt_change_close", () =>
                                     {
                                         // Without an equip callback there is nothing to report
                                         // the change to, so the button only closes.
                                         if (_onEquip == null)
                                         {
                                             Close();
                                         }
                                         else
                                         {
                                             EquipItem();
                                         }
                                     }, SeId.Button, false, null, "btn_l_yellow", null);
                                    Array.Resize(ref btns, 2);
                                    btns[1] = equipBtn;
                                }
                                return btns;
                            }
                            return new[]
                            {
                                new Button.ButtonParams("window-shop_btn_txt_hokanomo", () => { Close(); }, SeId.Button, false, null, "btn_l_blue", null)
                            };
                        })
                },
            };

        }
        if (_sellViewParamDict == null)
        {
            // Sell has no Input entry, so a sale always starts at confirmation or shows its
            // result.
            _sellViewParamDict = new Dictionary<Step, ViewParam>()
            {
                {
                    Step.Confirm,
                    new ViewParam(
                        () => { return string.Format(Localization.instance.Get("shop_common_sell_confirm_serif"), _dataName); },
                        () =>
                        {
                            return new[]
                            {
                                new Button.ButtonParams("window-shop_btn_txt_yappari", () => { Close(); }, SeId.Button, false, null, "btn_l_blue", null),
                                GetSellButton()
                            };
                        })
                },
                {
                    Step.Result,
                    new ViewParam(
                        () =>
                        {
                            return string.IsNullOrEmpty(_overflowMessage) ? Localization.instance.Get("shop_common_sell_result_serif") : _overflowMessage;
                        },
                        () =>
                        {
                            return new[]
                            {
                                new Button.ButtonParams("window-shop_btn_txt_hokanomo", () => { Close(); }, SeId.Button, false, null, "btn_l_blue", null)
                            };
                        })
                },

            };
        }
        _priceViewBasePosition = _priceView.transform.localPosition;
    }

    /// <summary>
    /// Returns a working sell button only when the sale price is positive; a zero price gives a
    /// button with the disabled sprite whose click does nothing.
    /// </summary>
    private Button.ButtonParams GetSellButton()
    {
        if (0 < _dataPrice)
        {
            return new Button.ButtonParams("window-shop_btn_txt_sell", () => { Sell(); }, SeId.Button, false, null, "btn_l_yellow", null);
        }
        return new Button.ButtonParams("window-shop_btn_txt_sell", () => { return; }, SeId.Button, false, null, "btn_shop_desabled", null);
    }

    /// <summary>
    /// Decides whether one more purchase unit would break a holding limit, and in that case returns
    /// a disabled possession-max button instead of the requested one. A single item compares held
    /// count plus one unit with the cap: with a cap of 999, 995 held and a unit of 5, the total of
    /// 1000 exceeds the cap and the button is disabled. A multi item checks each entry with a
    /// positive amount.
    /// </summary>
    private Button.ButtonParams GetBuyButton(string spriteName, Action onSuccess)
    {
        var isOverMaxAmount = false;
        if (_isMultiItem)
        {
            var multiItemData = MasterDataManager.GetMultiItemById(_dataId);
            foreach (var d in multiItemData)
            {
                // Entries with a zero or negative amount add nothing and are skipped.
                if (0 >= d.amount)
                {
                    continue;
                }

                var maxItemAmount = 0;
                if (d.itemId.HasValue)
                {
                    maxItemAmount = MyUserData.Instance.GetItemHavingAmount(d.itemId.Value);
                }
                else if (d.cutieGrowthItemId.HasValue)
                {
                    maxItemAmount = MyUserData.Instance.GetCutieGrowthItemHavingAmount(d.cutieGrowthItemId.Value);
                }
                else if (d.cutieCureItemId.HasValue)
                {
                    maxItemAmount = MyUserData.Instance.GetCutieCureItemHavingAmount(d.cutieCureItemId.Value);
                }
                else if (d.cutieUtilityItemId.HasValue)
                {
                    maxItemAmount = MyUserData.Instance.GetCutieUtilityItemHavingAmount(d.cutieUtilityItemId.Value);
                }
                else if (d.avatarId.HasValue)
                {
                    // An avatar that is already unlocked disables the purchase without any count
                    // check.
                    if (MyUserData.Instance.CheckUnlockedAvatar(d.avatarId.Value))
                    {
                        isOverMaxAmount = true;
                        break;
                    }
                }
                // Other entries, and avatars not yet unlocked (held count left at 0), fail when
                // the held count plus the entry's per-unit amount exceeds the cap.
                if (MasterDataManager.maxItemHavingAmount < maxItemAmount + d.amount)
                {
                    isOverMaxAmount = true;
                    break;
                }
            }
        }
        else
        {
            // Only one unit beyond the held count is tested here; larger amounts are limited by
            // the counter's maximum.
            isOverMaxAmount = MasterDataManager.maxItemHavingAmount < _havingAmount + _dataUnitAmount;
        }

        Button.ButtonParams button = null;

        if (isOverMaxAmount)
        {
            button = new Button.ButtonParams("btn_txt_possession_max", () => { return; }, SeId.Button, false, null, "btn_shop_desabled", null);
        }
        else
        {
            button = new Button.ButtonParams(spriteName, () => { onSuccess.Invoke(); }, SeId.Button, false, null, "btn_l_yellow", null);
        }
        return button;
    }

    /// <summary>
    /// Clears the completion, equip, popup and back-navigation flags and the currency callback, and
    /// shows the item icon again, so nothing carries over from an earlier use of the window.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _character.SetUp(105, CharacterPicture.Size.Large, 0, 0);
        _balloon.PrepareSerif();
        _isComplete = false;
        _canEquipAvatar = false;
        _canEquipAvatarScene = false;
        _itemIcon.SetActiveIcon(true);
        _balloon.KillSerifAnimation();
        _isPopupComplete = false;
        _canBackToInput = false;
        _onPurchaseCurrency = null;
    }

    /// <summary>
    /// Loads the item from Param.data by its runtime type, then derives the counter range and shows
    /// the starting step. Data of a type not listed here leaves the item fields at their previous
    /// values.
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        var value = (Param)sceneParam;
        // A null parameter leaves the window without data or a step.
        if (value == null)
        {
            return;
        }
        _mode = value.mode;
        _onComplete = value.onComplete;
        _onExecute = value.onExecute;
        _onEquip = value.onEquip;
        _onPurchaseCurrency = value.onPurchaseCurrency;
        _canEquipAvatarScene = value.canEquipAvatarScene;
        _param = value;
        // Sets up the result view with the fields' current values before they are reloaded below;
        // SetButtomView sets it up again on Result.
        _resultView.Setup(false, _havingAmount, _resultAmount);
        // Only shop data reads the gold flag, unit amount and multi-item flag from the data
        // itself; the owned-data branches below fix them at false, 1 and false.
        if (value.data is ShopItemDataEntity)
        {
            var data = (ShopItemDataEntity)value.data;
            _shopItemId = data.GetShopItemId();
            _dataId = data.GetId();
            _dataPrice = data.GetPrice();
            _dataIsGold = data.IsGold();
            _dataUnitAmount = data.GetAmount();
            _dataExplanation = data.GetExplanation();
            _isMultiItem = data.IsMultiItem();
            // The held count comes from the store that matches the shop data's subclass; a multi
            // item has no single count.
            if (_isMultiItem)
            {
                _havingAmount = 0;
            }
            else if (data is ShopCutieGrowthItemLargeData)
            {
                _havingAmount = MyUserData.Instance.GetCutieGrowthItemHavingAmount(data.GetId());
            }
            else if (data is ShopCutieCureItemLargeData)
            {
                _havingAmount = MyUserData.Instance.GetCutieCureItemHavingAmount(data.GetId());
            }
            else if (data is ShopCutieUtilityItemLargeData)
            {
                _havingAmount = MyUserData.Instance.GetCutieUtilityItemHavingAmount(data.GetId());
            }
            else
            {
                _havingAmount = MyUserData.Instance.GetItemHavingAmount(data.GetId());
            }
            _itemIcon.SetShopItemData(data);
            _dataName = data.GetName();
            // Avatar equipping is offered only for single-item purchases whose master item type is
            // an avatar item.
            _canEquipAvatar = _mode == Mode.Purchase && !_isMultiItem && data.GetItemMasterData().type.IsAvatarItem();
        }
        else if (value.data is UserGameItemLargeData)
        {
            var data = (UserGameItemLargeData)value.data;
            _shopItemId = _dataId = data.id;
            _dataPrice = data.GetSaleCoin();
            _dataIsGold = false;
            _dataUnitAmount = 1;
            _dataExplanation = data.masterData.explanation;
            _isMultiItem = false;
            // Game items are counted by their game item id, not by the owned record id.
            _havingAmount = MyUserData.Instance.CountUserGameItems(data.gameItemId);
            _itemIcon.SetGameItemData(data, 1);
            _dataName = data.masterData.name;
        }
        else if (value.data is UserItemLargeData)
        {
            var data = (UserItemLargeData)value.data;
            _shopItemId = _dataId = data.id;
            _dataPrice = data.GetSaleCoin();
            _dataIsGold = false;
            _dataUnitAmount = 1;
            _dataExplanation = data.masterData.explanation;
            _isMultiItem = false;
            _havingAmount = data.havingAmount;
            _itemIcon.SetItemData(data.itemId, 1);
            _dataName = data.masterData.name;
        }
        else if (value.data is UserExtensionLargeData)
        {
            var data = (UserExtensionLargeData)value.data;
            _shopItemId = _dataId = data.id;
            // The sale price comes from the nullable extensionSaleCoin; reading .Value throws when
            // it has no value.
            _dataPrice = data.gameItem.extensionSaleCoin.Value;
            _dataIsGold = false;
            _dataExplanation = data.elementalAttribute.ExtensionExplanation();
            _isMultiItem = false;
            _dataUnitAmount = 1;
            _havingAmount = MyUserData.Instance.GetExtensionHavingAmount(data.elementalAttribute);
            _itemIcon.SetExtensionData(data);
            _dataName = data.elementalAttribute.ExtensionName();
        }
        else if (value.data is CutieItemEntity)
        {
            // This branch handles three owned cutie types. Price, text and name come from the
            // shared type, while each subclass branch sets its own ids, held count and icon.
            var data = (CutieItemEntity)value.data;
            _dataPrice = data.GetSaleCoin();
            _dataIsGold = false;
            _dataExplanation = data.GetExplanation();
            _isMultiItem = false;
            _dataUnitAmount = 1;

            if (value.data is UserCutieGrowthItemData)
            {
                _shopItemId = _dataId = ((UserCutieGrowthItemData)value.data).id;
                _havingAmount = MyUserData.Instance.GetCutieGrowthItemHavingAmount(data.GetItemId());
                _itemIcon.SetCutieGrowthItemData(data.GetItemId(), 1);
            }
            else if (value.data is UserCutieCureItemData)
            {
                _shopItemId = _dataId = ((UserCutieCureItemData)value.data).id;
                _havingAmount = MyUserData.Instance.GetCutieCureItemHavingAmount(data.GetItemId());
                _itemIcon.SetCutieCureItemData(data.GetItemId(), 1);
            }
            else if (value.data is UserCutieUtilityItemData)
            {
                _shopItemId = _dataId = ((UserCutieUtilityItemData)value.data).id;
                _havingAmount = MyUserData.Instance.GetCutieUtilityItemHavingAmount(data.GetItemId());
                _itemIcon.SetCutieUtilityItemData(data.GetItemId(), 1);
            }
            _dataName = data.GetName();
        }
        else if (value.data is UserSkillBookData)
        {
            var data = (UserSkillBookData)value.data;
            _shopItemId = _dataId = data.id;
            _dataPrice = data.master.saleCoin;
            _dataIsGold = false;
            _dataExplanation = data.master.explanation;
            _isMultiItem = false;
            _dataUnitAmount = 1;
            // Skill books are counted by book id together with removedLeagueId.
            _havingAmount = MyUserData.Instance.GetSkillBookHavingAmount(data.skillBookId, data.removedLeagueId);
            _itemIcon.SetSkillBookData(data, 1);
            _dataName = data.master.name;
        }
        _balloon.SetName(_dataName);
        // This stays the balance from before the transaction; success callbacks put the new
        // balance in _resultMoney.
        _havingMoney = _dataIsGold ? MyUserData.Instance.gold : MyUserData.Instance.coin;
        if (!_isMultiItem)
        {
            _amountNumber.gameObject.SetActive(true);
            _amountNumber.SetNumber(_havingAmount);
            // The unit badge appears only when one purchase unit gives more than one item.
            if (1 < _dataUnitAmount)
            {
                _unitAmountNumber.gameObject.SetActive(true);
                _unitAmountNumber.SetNumber(_dataUnitAmount);
            }
            else
            {
                _unitAmountNumber.gameObject.SetActive(false);
            }
            // The requested amount is applied for single items here and for multi items below.
            _requireAmount = value.amount;
            _amountUnit.gameObject.SetActive(true);
        }
        else
        {
            _requireAmount = value.amount;
            _amountNumber.gameObject.SetActive(false);
            _unitAmountNumber.gameObject.SetActive(false);
            _amountUnit.gameObject.SetActive(false);
        }

        // For single items the maximum is the affordable units times the unit size, capped by the
        // room left. For example, 1000 coin at price 300 with unit 5 gives 1000/300 = 3 units, or
        // 15 items; with a cap of 999 and 990 held the room is 9, so the maximum is 9.
        if (!_isMultiItem)
        {
            if (0 < _dataPrice)
            {
                _maxRequireAmount = Math.Min(_havingMoney / _dataPrice * _dataUnitAmount, MasterDataManager.maxItemHavingAmount - _havingAmount);
            }
            else
            {
                // Free items are limited only by the room left under the cap.
                _maxRequireAmount = MasterDataManager.maxItemHavingAmount - _havingAmount;
            }
        }
        else
        {
            // Multi items start from the full cap, since _havingAmount is zero, then shrink by the
            // affordable amount and by each entry's room divided by its per-unit amount.
            _maxRequireAmount = MasterDataManager.maxItemHavingAmount - _havingAmount;
            if (0 < _dataPrice)
            {
                _maxRequireAmount = Math.Min(_havingMoney / _dataPrice * _dataUnitAmount, _maxRequireAmount);
            }
            var multiItemData = MasterDataManager.GetMultiItemById(_dataId);
            foreach (var d in multiItemData)
            {
                if (0 >= d.amount)
                {
                    continue;
                }
                var maxItemAmount = 0;
                if (d.itemId.HasValue)
                {
                    maxItemAmount = MyUserData.Instance.GetItemHavingAmount(d.itemId.Value);
                }
                else if (d.cutieGrowthItemId.HasValue)
                {
                    maxItemAmount = MyUserData.Instance.GetCutieGrowthItemHavingAmount(d.cutieGrowthItemId.Value);
                }
                else if (d.cutieCureItemId.HasValue)
                {
                    maxItemAmount = MyUserData.Instance.GetCutieCureItemHavingAmount(d.cutieCureItemId.Value);
                }
                else if (d.cutieUtilityItemId.HasValue)
                {
                    maxItemAmount = MyUserData.Instance.GetCutieUtilityItemHavingAmount(d.cutieUtilityItemId.Value);
                }
                else if (d.avatarId.HasValue)
                {
                    // An unlocked avatar forces the maximum to 0; one still locked limits it to at
                    // most 1.
                    _maxRequireAmount = Math.Min(_maxRequireAmount, MyUserData.Instance.CheckUnlockedAvatar(d.avatarId.Value) ? 0 : 1);
                }
                // Integer room per entry: with a cap of 999, 990 held and an amount of 4, the room
                // gives 9/4 = 2.
                _maxRequireAmount = Math.Min(_maxRequireAmount, (MasterDataManager.maxItemHavingAmount - maxItemAmount) / d.amount);
            }
        }
        // Rounds down to whole units, so 9 with a unit of 5 becomes 5; the guard avoids dividing
        // by a zero unit.
        if (0 < _dataUnitAmount)
        {
            _maxRequireAmount = (_maxRequireAmount / _dataUnitAmount) * _dataUnitAmount;
        }
        _counter.SetUpControlValues(_dataUnitAmount, _maxRequireAmount, _dataUnitAmount);
        // The starting step is shown only after every field above is set, because ChangeStep
        // renders from them.
        ChangeStep(value.step);
    }

    /// <summary>
    /// Stops any balloon line and character speech still running and drops the currency callback.
    /// </summary>
    public override void Format()
    {
        base.Format();
        _balloon.KillSerifAnimation();
        _character.StopSpeaking();
        _onPurchaseCurrency = null;
    }

    /// <summary>
    /// Any mode other than the two defined throws NotSupportedException.
    /// </summary>
    private Dictionary<Step, ViewParam> GetViewParamDictionary()
    {
        switch (_mode)
        {
            case Mode.Purchase:
                return _purchaseViewParamDict;
            case Mode.Sell:
                return _sellViewParamDict;
        }
        throw new NotSupportedException();
    }
    /// <summary>
    /// The single entry point for showing a step. It records the step, looks up the mode's
    /// ViewParam, then rebuilds the buttons, the line, the bottom panels and the balance in that
    /// order. Result also switches the character to joy and plays the purchase sound, for sales as
    /// well as purchases.
    /// </summary>
    private void ChangeStep(Step step)
    {
        _step = step;
        // Once Input has been shown, a later Confirm cancel returns here instead of closing.
        if (_step == Step.Input)
        {
            _canBackToInput = true;
        }
        var viewParamDictionary = GetViewParamDictionary();
        _viewParam = viewParamDictionary[_step];
        SetButton();
        ShowSerif();
        SetButtomView();
        SetupHavingMoney();
        if (_step == Step.Result)
        {
            _character.expressionType = CharacterExpression.Joy;
            SoundManager.Instance.PlaySE(SeId.Purchase);
        }
        else
        {
            _character.expressionType = CharacterExpression.Normal;
        }
    }

    /// <summary>
    /// Result shows the before and after balances; other steps show only the balance read at load.
    /// </summary>
    private void SetupHavingMoney()
    {
        if (_step == Step.Result)
        {
            _havingMoneyView.SetupWithResult(_dataIsGold, _havingMoney, _resultMoney);
        }
        else
        {
            _havingMoneyView.Setup(_dataIsGold, _havingMoney);
        }
    }

    /// <summary>
    /// Shows the counter only on Input, the price view on Input and Confirm, and the result view
    /// only on Result. The confirm view is hidden first; only SetBottomViewOnConfirm turns it back
    /// on.
    /// </summary>
    private void SetButtomView()
    {
        _counter.gameObject.SetActive(_step == Step.Input);
        _priceView.gameObject.SetActive(_step == Step.Input || _step == Step.Confirm);
        _resultView.gameObject.SetActive(_step == Step.Result);
        _confirmView.gameObject.SetActive(false);

        switch (_step)
        {
            case Step.Input:
                _counter.SetUp(_dataUnitAmount);
                _caption.Setup(GetModeAmountCaption(), ShopCommonBottomCaption.Caption.None, ShopCommonBottomCaption.Caption.Price);
                // Restores the position that the Sell confirm layout may have moved.
                _priceView.transform.localPosition = _priceViewBasePosition;
                break;
            case Step.Confirm:
                SetBottomViewOnConfirm();
                // The price on Confirm uses _requireAmount as it stands, whether the counter set
                // it or the caller did.
                SetPrice();
                break;
            case Step.Result:
                // Multi items hide the possession caption because no single count applies.
                _caption.Setup(_isMultiItem ? ShopCommonBottomCaption.Caption.None : ShopCommonBottomCaption.Caption.Possession, ShopCommonBottomCaption.Caption.None, ShopCommonBottomCaption.Caption.None);
                _resultView.Setup(_isMultiItem, _havingAmount, _resultAmount);
                break;
        }
    }

    /// <summary>
    /// Purchases and owned-item sales show the item count (units times unit size) beside a total.
    /// Other sales hide the count, show only a price caption and move the price view to x=0.
    /// </summary>
    private void SetBottomViewOnConfirm()
    {
        switch (_mode)
        {
            case Mode.Purchase:
                _caption.Setup(ShopCommonBottomCaption.Caption.BuyAmount, ShopCommonBottomCaption.Caption.None, ShopCommonBottomCaption.Caption.Total);
                _confirmView.gameObject.SetActive(true);
                _confirmView.Setup(_requireAmount * _dataUnitAmount);
                _priceView.transform.localPosition = _priceViewBasePosition;
                break;

            case Mode.Sell:
                {
                    // Without a Param the Sell layout is left unchanged.
                    if (_param != null)
                    {
                        if (_param.data is UserItemLargeData)
                        {
                            _caption.Setup(ShopCommonBottomCaption.Caption.SellAmount, ShopCommonBottomCaption.Caption.None, ShopCommonBottomCaption.Caption.Total);
                            _confirmView.gameObject.SetActive(true);
                            _confirmView.Setup(_requireAmount * _dataUnitAmount);
                            _priceView.transform.localPosition = _priceViewBasePosition;
                        }
                        else
                        {
                            _caption.Setup(ShopCommonBottomCaption.Caption.None, ShopCommonBottomCaption.Caption.Price, ShopCommonBottomCaption.Caption.None);
                            _confirmView.gameObject.SetActive(false);
                            _priceView.transform.LocalX(0f);
                        }
                    }
                    break;
                }
        }
    }

    public ShopCommonBottomCaption.Caption GetModeAmountCaption()
    {
        switch (_mode)
        {
            case Mode.Purchase:
                return ShopCommonBottomCaption.Caption.BuyAmount;
            case Mode.Sell:
                return ShopCommonBottomCaption.Caption.SellAmount;
        }
        throw new NotSupportedException();
    }

    /// <summary>
    /// Applies the step's ButtonParams to the pool by index and hides unused slots; params beyond
    /// the pool size are not shown. The table is repositioned only when the visible count changes,
    /// for example from two buttons on Confirm to one on Result.
    /// </summary>
    private void SetButton()
    {
        var btns = _viewParam.onButton();
        var beforeCount = _buttons.FindAll(m => m.gameObject.activeSelf).Count;
        var count = 0;
        for (var i = 0; i < _buttons.Count; i++)
        {
            var button = _buttons[i];
            if (i < btns.Length)
            {
                var btn = btns[i];
                button.gameObject.SetActive(true);
                // Clearing onClicked first drops the previous step's handler before SetUp applies
                // the new params.
                button.onClicked = null;
                button.SetUp(btn);
                count++;
            }
            else
            {
                button.gameObject.SetActive(false);
            }
        }
        if (beforeCount != count)
        {
            _buttonTable.Reposition();
        }
    }

    /// <summary>
    /// Plays the current step's line in the balloon and keeps the character speaking until the line
    /// ends. It does nothing before OnPopupCompleted, so the first step's line is played from
    /// there.
    /// </summary>
    private void ShowSerif()
    {
        if (!_isPopupComplete)
        {
            return;
        }
        if (_viewParam == null)
        {
            return;
        }
        // The text is produced at display time, so it reflects fields such as _overflowMessage as
        // they are now.
        var text = _viewParam.onSerif();
        _character.Speak(-1);
        if (_step == Step.Result)
        {
            //結果表示の吹き出しを変える（use_tag）
            _balloon.PlaySerif(Localization.instance.Get("shop_common_purchase_result_serif_maido"), text, () => { _character.StopSpeaking(); });
        }
        else
        {
            _balloon.PlaySerif(text, () => { _character.StopSpeaking(); });
        }
    }

    /// <summary>
    /// Compares the balance with one unit's price, then sends the purchase request that matches the
    /// data's kind. A balance below that price opens the shortage dialog, passing the stored
    /// currency callback, and closes the window; otherwise OnPurchase or OnError handles the reply.
    /// </summary>
    private void Purchase()
    {
        if (_havingMoney < _dataPrice)
        {
            PurchaseLogic.Instance.OpenShortageDialog(PurchaseLogic.PurchaseType.Item, _dataIsGold ? PurchaseLogic.CurrencyType.Gold : PurchaseLogic.CurrencyType.Coin, _dataPrice, _havingMoney,
                                                      _onPurchaseCurrency, SpriteNameUtil.ColorType.Blue);
            Close();
            return;
        }
        // Multi items are tested first, so a bundle goes to MultiItemPurchase whatever its data
        // subclass.
        if (_isMultiItem)
        {
            ShopServiceGenerated.New().MultiItemPurchase(_shopItemId, _requireAmount, OnPurchase, OnError);
        }
        else if (_param.data is ShopCutieGrowthItemLargeData)
        {
            ShopServiceGenerated.New().CutieGrowthItemPurchase(_shopItemId, _requireAmount, OnPurchase, OnError);
        }
        else if (_param.data is ShopCutieCureItemLargeData)
        {
            ShopServiceGenerated.New().CutieCureItemPurchase(_shopItemId, _requireAmount, OnPurchase, OnError);
        }
        else if (_param.data is ShopCutieUtilityItemLargeData)
        {
            ShopServiceGenerated.New().CutieUtilityItemPurchase(_shopItemId, _requireAmount, OnPurchase, OnError);
        }
        else
        {
            ShopServiceGenerated.New().ItemPurchase(_shopItemId, _requireAmount, OnPurchase, OnError);
        }
    }

    /// <summary>
    /// Stores the server's after count, the new balance and the returned items, shows Result, and
    /// only then notifies _onExecute.
    /// </summary>
    private void OnPurchase(long requestAmount, long afterAmount, ShopItemDataEntity shopItem, List<ItemBase> items)
    {
        _isComplete = true;
        _resultAmount = afterAmount;
        _resultMoney = _dataIsGold ? MyUserData.Instance.gold : MyUserData.Instance.coin;
        _resultItems = items;
        ChangeStep(Step.Result);
        CompletedBuyingAndSelling();
    }

    /// <summary>
    /// Closes without setting _isComplete, so OnClose runs the stored error handler and skips
    /// _onComplete.
    /// </summary>
    private void OnError(Metadata metadata)
    {
        _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
        Close();
    }

    /// <summary>
    /// Sends the sale request that matches the owned data's type; any other type does nothing.
    /// Clearing _overflowMessage first keeps an earlier sale's message from showing.
    /// </summary>
    private void Sell()
    {
        if (_param == null)
        {
            return;
        }
        _overflowMessage = null;
        if (_param.data is UserGameItemLargeData)
        {
            SellGameItem(_dataId);
        }
        else if (_param.data is UserItemLargeData)
        {
            SellItem(_dataId);
        }
        else if (_param.data is UserExtensionLargeData)
        {
            SellExtension(_dataId);
        }
        else if (_param.data is UserCutieGrowthItemData)
        {
            SellCutieGrowthItem(_dataId);
        }
        else if (_param.data is UserCutieCureItemData)
        {
            SellCutieCureItem(_dataId);
        }
        else if (_param.data is UserCutieUtilityItemData)
        {
            SellCutieUtilityItem(_dataId);
        }
        else if (_param.data is UserSkillBookData)
        {
            SellSkillBook(_dataId);
        }
    }

    /// <summary>
    /// Sells _requireAmount of the owned item; on success it rereads the balance from user data
    /// instead of using afterCoin and keeps the returned item for _resultItems.
    /// </summary>
    private void SellItem(long id)
    {
        ShopServiceGenerated.New().ItemSale(id, _requireAmount, (afterCoin, requestAmount, afterAmount, item, overflowMessage) =>
        {
            _isComplete = true;
            _resultAmount = afterAmount;
            _resultMoney = _dataIsGold ? MyUserData.Instance.gold : MyUserData.Instance.coin;
            _resultItems = new List<ItemBase> { item };
            _overflowMessage = overflowMessage;
            ChangeStep(Step.Result);
            CompletedBuyingAndSelling();
        }, metadata =>
        {
            _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
            Close();
        });
    }

    /// <summary>
    /// Game items are sold by record id with no amount, unlike most other sales; the balance is
    /// reread from user data the same way as in SellItem.
    /// </summary>
    private void SellGameItem(long id)
    {
        ShopServiceGenerated.New().GameItemSale(id, (afterCoin, requestAmount, afterAmount, item, overflowMessage) =>
        {
            _isComplete = true;
            _resultAmount = afterAmount;
            _resultMoney = _dataIsGold ? MyUserData.Instance.gold : MyUserData.Instance.coin;
            _resultItems = new List<ItemBase> { item };
            _overflowMessage = overflowMessage;
            ChangeStep(Step.Result);
            CompletedBuyingAndSelling();
        }, metadata =>
        {
            _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
            Close();
        });
    }

    /// <summary>
    /// Extensions also sell without an amount; the after count is reread for the sold extension's
    /// attribute and the balance is taken from afterCoin.
    /// </summary>
    private void SellExtension(long id)
    {
        ShopServiceGenerated.New().ExtensionSale(id, (afterCoin, userExt, overflowMessage) =>
        {
            _isComplete = true;
            _resultAmount = MyUserData.Instance.GetExtensionHavingAmount(userExt.elementalAttribute);
            _resultMoney = afterCoin;
            _resultItems = null;
            _overflowMessage = overflowMessage;
            ChangeStep(Step.Result);
            CompletedBuyingAndSelling();
        }, metadata =>
        {
            _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
            Close();
        });
    }

    /// <summary>
    /// A null returned item counts as none left, giving an after count of 0; otherwise the count is
    /// reread from user data by the growth item id.
    /// </summary>
    private void SellCutieGrowthItem(long id)
    {
        ShopServiceGenerated.New().CutieGrowthItemSale(id, _requireAmount, (afterCoin, cutieGrowthItem, overflowMessage) =>
        {
            _isComplete = true;
            _resultAmount = cutieGrowthItem == null ? 0 : MyUserData.Instance.GetCutieGrowthItemHavingAmount(cutieGrowthItem.cutieGrowthItemId);
            _resultMoney = afterCoin;
            _resultItems = null;
            _overflowMessage = overflowMessage;
            ChangeStep(Step.Result);
            CompletedBuyingAndSelling();
        }, metadata =>
        {
            _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
            Close();
        });
    }

    /// <summary>
    /// Same flow as the growth item sale, keyed by the cure item id.
    /// </summary>
    private void SellCutieCureItem(long id)
    {
        ShopServiceGenerated.New().CutieCureItemSale(id, _requireAmount, (afterCoin, cutieCureItem, overflowMessage) =>
        {
            _isComplete = true;
            _resultAmount = cutieCureItem == null ? 0 : MyUserData.Instance.GetCutieCureItemHavingAmount(cutieCureItem.cutieCureItemId);
            _resultMoney = afterCoin;
            _resultItems = null;
            _overflowMessage = overflowMessage;
            ChangeStep(Step.Result);
            CompletedBuyingAndSelling();
        }, metadata =>
        {
            _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
            Close();
        });
    }

    /// <summary>
    /// Same flow as the growth item sale, keyed by the utility item id.
    /// </summary>
    private void SellCutieUtilityItem(long id)
    {
        ShopServiceGenerated.New().CutieUtilityItemSale(id, _requireAmount, (afterCoin, cutieUtilityItem, overflowMessage) =>
        {
            _isComplete = true;
            _resultAmount = cutieUtilityItem == null ? 0 : MyUserData.Instance.GetCutieUtilityItemHavingAmount(cutieUtilityItem.cutieUtilityItemId);
            _resultMoney = afterCoin;
            _resultItems = null;
            _overflowMessage = overflowMessage;
            ChangeStep(Step.Result);
            CompletedBuyingAndSelling();
        }, metadata =>
        {
            _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
            Close();
        });
    }

    /// <summary>
    /// Follows the cutie sale flow; the after count needs both the book id and removedLeagueId from
    /// the returned book.
    /// </summary>
    private void SellSkillBook(long id)
    {
        ShopServiceGenerated.New().SkillBookSale(id, _requireAmount, (afterCoin, skillBook, overflowMessage) =>
        {
            _isComplete = true;
            _resultAmount = skillBook == null ? 0 : MyUserData.Instance.GetSkillBookHavingAmount(skillBook.skillBookId, skillBook.removedLeagueId);
            _resultMoney = afterCoin;
            _resultItems = null;
            _overflowMessage = overflowMessage;
            ChangeStep(Step.Result);
            CompletedBuyingAndSelling();
        }, metadata =>
        {
            _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
            Close();
        });
    }

    /// <summary>
    /// Notifies the caller as soon as a success reaches Result, while the window is still open;
    /// _onComplete waits until close.
    /// </summary>
    private void CompletedBuyingAndSelling()
    {
        if (_onExecute != null)
        {
            _onExecute();
        }
    }

    /// <summary>
    /// Copies the equipped-avatar map, puts each bought item that the user now owns in its type's
    /// slot, and sends the map to the equip service. For each such item, the one previously in that
    /// slot goes to beforeItems and the new one to afterItems, and _onEquip receives both lists on
    /// success.
    /// </summary>
    private void EquipItem()
    {
        var beforeDic = MyUserData.Instance.GetEquippedAvatarItem();
        var beforeItems = new List<UserItemLargeData>();
        var afterItems = new List<UserItemLargeData>();
        foreach (var result in _resultItems)
        {
            var tmpItem = beforeDic[result.type];
            var willEquip = MyUserData.Instance.GetUserItemByItemId(result.id);
            if (willEquip != null)
            {
                beforeItems.Add(tmpItem);
                afterItems.Add(willEquip);
                // The map is updated in place, so a later result item of the same type records the
                // earlier bought item as the one replaced.
                beforeDic[willEquip.masterData.type] = willEquip;
            }
        }
        LockerServiceGenerated.New().AvatarItemEquip(beforeDic, userItems =>
        {
            // With a callback the window is not closed here; CloseByEquippedItem lets the callee
            // close it.
            if (_onEquip != null)
            {
                _onEquip(beforeItems, afterItems);
            }
            else
            {
                Close();
            }
        }, metadata =>
        {
            _onError = () => { SystemMessageManager.Instance.HandleError(metadata); };
            Close();
        });
    }

    /// <summary>
    /// Hides the item icon; Init shows it again.
    /// </summary>
    public void HideItemIcon()
    {
        _itemIcon.SetActiveIcon(false);
    }

    public void CloseByEquippedItem()
    {
        Close();
    }

    /// <summary>
    /// Plays the first line here, because ShowSerif ignores calls until this flag is set.
    /// </summary>
    protected override void OnPopupCompleted()
    {
        base.OnPopupCompleted();
        _isPopupComplete = true;
        ShowSerif();
    }

    /// <summary>
    /// A stored error takes priority and suppresses _onComplete; otherwise _onComplete runs only
    /// after a success. Each callback is cleared after it runs, so a second close does not run it
    /// again.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        if (_onError != null)
        {
            _onError();
            _onError = null;
            return;
        }
        if (_onComplete != null && _isComplete)
        {
            _onComplete();
            _onComplete = null;
        }
    }

    /// <summary>
    /// The counter reports an item count, and dividing by the unit size gives units: 15 items at a
    /// unit of 5 is 3 units, which at price 300 shows 900. Changes outside Input are ignored.
    /// </summary>
    private void OnChangeAmount(long value)
    {
        if (_step == Step.Input)
        {
            if (_dataUnitAmount > 0)
            {
                _requireAmount = value / _dataUnitAmount;
            }
            else
            {
                _requireAmount = value;
            }
            SetPrice();
        }
    }

    /// <summary>
    /// The total in the item's currency is the unit price times the requested units.
    /// </summary>
    private void SetPrice()
    {
        _priceView.Setup(_dataIsGold, _dataPrice * _requireAmount);
    }

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return SpriteNameUtil.ColorType.Blue;
    }

    /// <summary>
    /// Runs the close callbacks directly and reports the close as accepted.
    /// </summary>
    public override bool TryClose()
    {
        OnClose();
        return true;
    }

    /// <summary>
    /// Carries the Open arguments through SceneManager to InitWithParam; amount seeds
    /// _requireAmount and step picks the first step shown.
    /// </summary>
    private class Param
    {
        public Mode mode;
        public object data;
        public long amount;
        public Step step;
        public Action onComplete;
        public Action onExecute;
        public BuyAndEquipDelegate onEquip;
        public Action onPurchaseCurrency;
        public bool canEquipAvatarScene;

        public Param(Mode mode, object data, long amount, Step step = Step.Input, Action onExecute = null, BuyAndEquipDelegate onEquip = null, Action onComplete = null, Action onPurchaseCurrency = null, bool canEquipAvatarScene = false)
        {
            this.mode = mode;
            this.data = data;
            this.amount = amount;
            this.step = step;
            this.onExecute = onExecute;
            this.onComplete = onComplete;
            this.onEquip = onEquip;
            this.onPurchaseCurrency = onPurchaseCurrency;
            this.canEquipAvatarScene = canEquipAvatarScene;
        }
    }

    /// <summary>
    /// Receives the replaced items first, then the newly equipped ones, in matching order.
    /// </summary>
    public delegate void BuyAndEquipDelegate(List<UserItemLargeData> beforeItems, List<UserItemLargeData> equippedItems);

    /// <summary>
    /// Pairs a line producer with a button producer for one step; ChangeStep and ShowSerif call
    /// them each time the step is shown, so they read the fields at that moment.
    /// </summary>
    private class ViewParam
    {
        public delegate string SerifDelegate();
        public delegate Button.ButtonParams[] ButtonDelegate();

        public ViewParam(SerifDelegate onSerif, ButtonDelegate onButton)
        {
            this.onSerif = onSerif;
            this.onButton = onButton;
        }

        public SerifDelegate onSerif { get; private set; }
        public ButtonDelegate onButton { get; private set; }
    }
}
