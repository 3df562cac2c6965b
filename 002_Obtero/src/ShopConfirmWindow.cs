/*
 * Confirmation window for buying or selling an item in a chosen quantity. InitWithParam stores a
 * BuyParam or SellParam and fills the icon, name, description, held count, price and decide button
 * from it. It switches to the game-item widgets for glove, bat and spike types, and to an enlarged
 * equipment layout when a sold item's type counts as a game item. A StepCounter picks the amount,
 * and each change reprices the total. The decide button sets a flag and closes, and OnClose then
 * hands the item and the chosen amount to the param's onDecided.
 */
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;


public class ShopConfirmWindow : WindowSceneRoot
{
	#region SerializeFields

	/// <summary>アイテム－アイコン</summary>
	[SerializeField] private ItemIcon _itemIcon;
	/// <summary>現在の所持数</summary>
	[SerializeField] private NumberImage _currentAmount;
	/// <summary>アイテム－名前</summary>
	[SerializeField] private UILabel _itemName;
	/// <summary>
	/// Pair for the unserialized _itemDetail: SetUpCommon points _itemDetail at one of these two
	/// according to item type. The money icon and the value label below follow the same pattern.
	/// </summary>
	[SerializeField] private UILabel _itemDetailForItem;
	[SerializeField] private UILabel _itemDetailForGameItem;
	/// <summary>アイテム－説明文</summary>
	private UILabel _itemDetail;
	[SerializeField] private UISprite _moneyIconForItem;
	[SerializeField] private UISprite _moneyIconForGameItem;
	/// <summary>お金のアイコン</summary>
	private UISprite _moneyIcon;
	[SerializeField] private NumberImage _valueLabelForItem;
	[SerializeField] private NumberImage _valueLabelForGameItem;
	/// <summary>値段</summary>
	private NumberImage _valueLabel;
	/// <summary>購入数のタイトル</summary>
	[SerializeField] private UILabel _requestAmountsTitle;
	/// <summary>購入数</summary>
	[SerializeField] private StepCounter _requestAmounts;
	/// <summary>決定ボタン</summary>
	[SerializeField] private Button _decideButton;
	/// <summary>
	/// _itemInfoGroup and _equipmentGroup are shown alternately. The equipment group appears only
	/// for a sold item whose type is a game item.
	/// </summary>
	[SerializeField] private GameObject _itemInfoGroup;
	[SerializeField] GameObject _equipmentGroup;
	[SerializeField] EquippedItemParameters _equipmentParams;
	[SerializeField] ExperiencedItemParameters _experiencedParameters;
	[SerializeField] GameItemExtensionPercentInfo _extensionPercent;
	[SerializeField] GameObject _root;

	#endregion

	#region Fields

	/// <summary>params</summary>
	private Param _params;
	/// <summary>決定したかどうか</summary>
	private bool _isDecided;

	/// <summary>
	/// SetUpCommon moves these down by the extra game-item height, and Init puts them back at 0.
	/// </summary>
	[SerializeField] private GameObject _buttons;
	/// <summary>キャラのセリフ</summary>
	[SerializeField] private TypingText _characterSerifText;
	/// <summary>キャラ</summary>
	[SerializeField] private CharacterPicture _character;
	/// <summary>購入確認モーダル時の、カズキのセリフ</summary>
	private string _characterSerif;

	#endregion

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the counter reports its amount here
		_requestAmounts.eventReceiver = gameObject; _requestAmounts.methodName = "OnChangeRequestAmount";
		// The prefab wired the decide button and the close button to these handlers.
		object[] taps = { _decideButton.gameObject, "OnTapDecide", new GameObject("_closeButton"), "OnTapClose" };
		// taps holds (button, handler name) pairs, so the loop steps by two. A button without a
		// parent, such as the newly created close object, is placed under this window; the decide
		// button keeps its place. Each button gets a UIButtonMessage that calls its handler by
		// name on this window, so renaming OnTapDecide or OnTapClose breaks the wiring.
		for (int i = 0; i < taps.Length; i += 2)
		{
			GameObject button = (GameObject)taps[i];
			if (button.transform.parent == null) button.transform.parent = transform;
			UIButtonMessage m = button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = (string)taps[i + 1];
		}
	}

	#region Properties

	/// <summary>
	/// 購入することが出来る数の最大値
	/// </summary>
	public static readonly int MaxBuyRequestAmountNum = MasterDataManager.maxItemHavingAmount;
	/// <summary>
	/// 売却することが出来る数の最大値
	/// </summary>
	public static readonly int MaxSellRequestAmountNum = 20;

	#endregion

	#region Overrides

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// A param of any other type leaves _params null. SetUp then does nothing, and OnClose
		// never reports a decision.
		_params = sceneParam as Param;

		SetUp();
	}

	public override void StartScene()
	{
		// Clears the previous line so that nothing shows before OnPopupCompleted types the new
		// one.
		_characterSerifText.text = string.Empty;
		base.StartScene();
	}

	#endregion

	#region SetUp

	/// <summary>
	/// Extra height added to each resize widget when a sold game item is shown. It is also used to
	/// shift the buttons and the root; see SetUpCommon.
	/// </summary>
	private readonly int _gainInfoHeight = 246;
	private readonly int _gainInfoOffsetY = 13;
	[SerializeField] UIWidget[] _resizeWidgets = new UIWidget[0];
	/// <summary>
	/// Filled in Init with each resize widget's height, index for index. It is the base both for
	/// growing the widgets and for restoring them.
	/// </summary>
	int[] _defaultWidgetSizes = new int[0];
	[SerializeField] GameObject[] _showObjectsWhenGameItem = new GameObject[0];
	[SerializeField] GameObject[] _showObjectsWhenNonGameItem = new GameObject[0];

	private void SetUp()
	{
		if (_params == null) { return; }

		if (_params is BuyParam)
		{
			// The buy path shows only a shop item, and its SetUpCommon never turns on the
			// equipment layout.
			SetUpCommon((_params as BuyParam).shopItem);
			SetUpAsBuy();
		}
		else if (_params is SellParam)
		{
			var userItem = (_params as SellParam).userItem;

			SetUpCommon(userItem);

			// The sell path reads sellability and the equipment flags from the item itself, and
			// reads the cancel and lock flags from the param.
			SetUpAsSell(userItem.canSell, userItem.isEquipped, userItem.isRegisteredEquipmentSet, (_params as SellParam).isCancel, (_params as SellParam).isLocked);
		}
	}

	/// <summary>
	/// 基本的な設定
	/// </summary>
	/// <param name="item">購入アイテム</param>
	protected virtual void SetUpCommon(ShopItemDataEntity item)
	{
		// Glove, Bat and Spike use the game-item variants of price label, description and money
		// icon, and every other type uses the item variants. The choice must be made before any
		// text or price is written, because later code writes through _valueLabel, _itemDetail and
		// _moneyIcon.
		switch (item.GetItemType())
		{
			case ItemBase.ItemType.Glove:
			case ItemBase.ItemType.Bat:
			case ItemBase.ItemType.Spike:
				_valueLabel = _valueLabelForGameItem;
				_itemDetail = _itemDetailForGameItem;
				_moneyIcon = _moneyIconForGameItem;
				break;
			default:
				_valueLabel = _valueLabelForItem;
				_itemDetail = _itemDetailForItem;
				_moneyIcon = _moneyIconForItem;
				break;
		}

		_itemIcon.SetShopItemData(item);
		_itemName.text = item.GetName();
		_itemDetail.text = item.GetExplanation();
		_requestAmounts.SetUp(1);
		// The buy path always shows the plain item info, even for glove, bat or spike items.
		_equipmentGroup.SetActive(false);
		_itemInfoGroup.SetActive(true);
		ChangeObjectForGameItem(false);
	}

	/// <summary>
	/// 基本的な設定
	/// </summary>
	/// <param name="userItem">売却アイテム</param>
	protected virtual void SetUpCommon(UserItemBase userItem)
	{
		bool isGameItem = false;
		var masterData = userItem.masterData;

		switch (masterData.type)
		{
			case ItemBase.ItemType.Glove:
			case ItemBase.ItemType.Bat:
			case ItemBase.ItemType.Spike:
				_valueLabel = _valueLabelForGameItem;
				_itemDetail = _itemDetailForGameItem;
				_moneyIcon = _moneyIconForGameItem;
				break;
			default:
				_valueLabel = _valueLabelForItem;
				_itemDetail = _itemDetailForItem;
				_moneyIcon = _moneyIconForItem;
				break;
		}

		_itemName.text = masterData.name;
		_itemDetail.text = masterData.explanation;
		_requestAmounts.SetUp(1);
		_equipmentGroup.SetActive(false);
		_itemInfoGroup.SetActive(true);

		// In this branch the item is cast to UserGameItemLargeData, so any item whose type reports
		// as a game item must be of that class.
		if (masterData.type.IsGameItem())
		{
			_equipmentGroup.SetActive(true);
			_itemInfoGroup.SetActive(false);
			var gameItem = (UserGameItemLargeData)userItem;

			_itemIcon.isDisplayLockIcon = true;
			_itemIcon.SetGameItemData(gameItem, 1);
			_equipmentParams.SetParameter((FieldingPositionType)MyUserData.Instance.mainPlayer.positionType, gameItem);
			_experiencedParameters.SetParameter(FieldingPositionType.None, popObject, gameItem.gameItem, gameItem.normalSkillId, gameItem.activeSkillId, gameItem.experiencePoint, gameItem.extensionSlot, SpriteNameUtil.ColorType.Blue);
			_extensionPercent.Setup(gameItem.gameItem);

			// Reads the heights that Init recorded, so Init must have run first. Each widget grows
			// by 246 from its recorded height rather than its current one, so repeating this does
			// not stack.
			for (int i = 0; i < _resizeWidgets.Length; i++)
				_resizeWidgets[i].height = _defaultWidgetSizes[i] + _gainInfoHeight;

			_buttons.transform.LocalY(-_gainInfoHeight);

			isGameItem = true;

			// Recenters the taller content: 246 / 2 - 13 = 110, so the root moves up by 110 while
			// the buttons move down by 246.
			_root.transform.LocalY(_gainInfoHeight / 2 - _gainInfoOffsetY);
		}
		else
		{
			_itemIcon.SetItemData(masterData.id, 1);
		}

		ChangeObjectForGameItem(isGameItem);
	}

	/// <summary>
	/// The two lists are always set to opposite states.
	/// </summary>
	protected virtual void ChangeObjectForGameItem(bool isGameItem)
	{
		foreach (var item in _showObjectsWhenGameItem)
			item.SetActive(isGameItem);

		foreach (var item in _showObjectsWhenNonGameItem)
			item.SetActive(!isGameItem);
	}

	/// <summary>
	/// 買う時の設定
	/// </summary>
	protected virtual void SetUpAsBuy()
	{
		_requestAmountsTitle.text = "購入數";
		// MaxBuyRequestAmountNum is a static readonly value taken once, when the class is first
		// used. Later changes to MasterDataManager.maxItemHavingAmount do not reach it.
		_requestAmounts.maxValue = MaxBuyRequestAmountNum;

		_decideButton.SetUp(new Button.ButtonParams("btn_txt_buy_yellow", null, SeId.Button, false, null, "btn_l_yellow"));

		// The held count comes from the param, not from the shop item.
		_currentAmount.SetNumber(_params.currentAmount);

		var buyParam = _params as BuyParam;
		if (buyParam.shopItem.IsGold())
		{
			//ポケジェムを上級コインに変更したので、出力するアイコンも変更
			_moneyIcon.spriteName = "window-shop_icn_pokeg_s";
		}
		else
		{
			_moneyIcon.spriteName = "header_coin";
		}

		// MakePixelPerfect resizes the sprite to the native size of the sprite just chosen.
		_moneyIcon.MakePixelPerfect();
		// The line is only stored here; it is typed out later in OnPopupCompleted.
		_characterSerif = Localization.instance.Get("shop_confirm_buy_serif");
	}

	/// <summary>
	/// 売る時の設定
	/// </summary>
	protected virtual void SetUpAsSell(bool isEnabled, bool isEquip, bool isRegisteredEquipmentSet, bool isCancel, bool isLocked)
	{
		_requestAmountsTitle.text = "賣出數";
		// The stepper range is 1 to the held amount, capped at 20. With 35 held, the held count
		// shows 35 and the stepper allows 1 to 20.
		var currentAmount = _params.currentAmount;
		if (currentAmount > MaxSellRequestAmountNum)
		{
			currentAmount = MaxSellRequestAmountNum;
		}

		_currentAmount.SetNumber(_params.currentAmount);
		_requestAmounts.SetUpControlValues(1, currentAmount, 1);

		// coinValue stays 0 unless the param is a SellParam. A sale price of 0 disables the decide
		// button.
		var coinValue = 0;
		if (_params is SellParam)
		{
			var sellParam = _params as SellParam;
			coinValue = sellParam.userItem.GetSaleCoin();
		}

		string spriteName;
		string decideButtonColor;
		// The first matching case wins: cancel, then the equipped-or-in-set error, then the lock
		// message, then the plain sell label.
		if (isCancel)
		{
			spriteName = "window-shop_btn_txt_yappari";
			decideButtonColor = "btn_l_blue";
		}
		else if (!isEnabled && (isEquip || isRegisteredEquipmentSet))
		{
			spriteName = "btn_sub_yellow_txt_error_buy";
			decideButtonColor = "btn_l_yellow";
		}
		else if (isLocked)
		{
			spriteName = "btn_sub_yellow_txt_error_sell_lock";
			decideButtonColor = "btn_l_yellow";
		}
		else
		{
			spriteName = "window-shop_btn_txt_sell";
			decideButtonColor = "btn_l_yellow";
		}
		_decideButton.SetUp(new Button.ButtonParams(spriteName, null, SeId.Button, false, null, decideButtonColor));
		// Only the sale coin and canSell decide whether the button works; isCancel and isLocked
		// change only its label and color.
		_decideButton.IsEnabled = (coinValue > 0) & isEnabled;

		_moneyIcon.spriteName = "header_coin";
		_moneyIcon.MakePixelPerfect();
		_characterSerif = Localization.instance.Get("shop_confirm_sell_serif");
	}

	#endregion

	public override void InitAsync(System.Action onComplete)
	{
		base.InitAsync(onComplete);
	}

	public override void Init()
	{
		base.Init();
		_character.SetUp(105, CharacterPicture.Size.Large);

		// Records each resize widget's current height before any game-item setup grows it. It also
		// resets the button and root offsets that SetUpCommon may have moved for a previous item.
		_defaultWidgetSizes = new int[_resizeWidgets.Length];
		for (int i = 0; i < _resizeWidgets.Length; i++)
			_defaultWidgetSizes[i] = _resizeWidgets[i].height;

		_buttons.transform.LocalY(0);
		_root.transform.LocalY(0);
	}

	#region Events

	/// <summary>
	/// 購入数を変更した時
	/// </summary>
	/// <param name="value">新しい値</param>
	public void OnChangeRequestAmount(long value)
	{
		// Total equals the unit price (or the sale coin when selling) times the chosen amount. For
		// example, a price of 150 with 3 chosen shows 450.
		if (_params != null)
		{
			if (_params is BuyParam)
			{
				var buyParam = _params as BuyParam;
				_valueLabel.SetNumber(buyParam.shopItem.GetPrice() * value);
			}
			else if (_params is SellParam)
			{
				var sellParam = _params as SellParam;
				_valueLabel.SetNumber(sellParam.userItem.GetSaleCoin() * value);
			}
		}
	}

	/// <summary>
	/// 閉じるボタンを押したら
	/// </summary>
	private void OnTapClose()
	{
		_isDecided = false;
		Close();
	}

	/// <summary>
	/// 決定ボタンを押したら
	/// </summary>
	private void OnTapDecide()
	{
		_isDecided = true;
		Close();
	}

	#endregion

	#region Callbacks

	protected override void OnClose()
	{
		if (_isDecided)
		{
			// The flag is cleared before the callback runs, so a later close reports nothing
			// unless decide is pressed again. The amount passed is the counter's value at the
			// moment of closing.
			_isDecided = false;
			if (_params != null)
			{
				if (_params is BuyParam)
				{
					var buyParam = _params as BuyParam;
					if (buyParam.onDecided != null)
					{
						buyParam.onDecided(buyParam.shopItem, _requestAmounts.currentValue);
					}
				}
				else if (_params is SellParam)
				{
					var sellParam = _params as SellParam;
					if (sellParam.onDecided != null)
					{
						sellParam.onDecided(sellParam.userItem, _requestAmounts.currentValue);
					}
				}
			}
		}

		// The base close runs only after the decision has been reported.
		base.OnClose();
	}

	public override void Format()
	{
		// Restores the heights recorded in Init before the base reset runs, undoing any game-item
		// growth.
		for (int i = 0; i < _resizeWidgets.Length; i++)
			_resizeWidgets[i].height = _defaultWidgetSizes[i];

		base.Format();
	}

	// モーダルが出きってからキャラクターがセリフを発声する
	protected override void OnPopupCompleted()
	{
		base.OnPopupCompleted();

		_character.Speak(0.5f);
		_characterSerifText.ChangeText(_characterSerif, 0.5f);
	}

	public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
	{
		return SpriteNameUtil.ColorType.Blue;
	}

	#endregion

	#region Others

	public override bool TryClose()
	{
		// A close request from outside the window counts as a cancel: no decision is reported, and
		// the request is accepted.
		OnTapClose();

		return true;
	}

	/// <summary>
	/// param用規定クラス
	/// </summary>
	public abstract class Param
	{
		#region Properties

		/// <summary>
		/// Held count shown in the window. When selling, it also caps the counter together with
		/// MaxSellRequestAmountNum.
		/// </summary>
		public int currentAmount { set; get; }

		#endregion
	}

	/// <summary>
	/// 決定された時に行う処理
	/// </summary>
	/// <param name="shopItem">購入アイテム</param>
	/// <param name="requestAmounts">購入数</param>
	public delegate void OnDecidedBuyDelegate(ShopItemDataEntity shopItem, long requestAmounts);
	/// <summary>
	/// 決定された時に行う処理
	/// </summary>
	/// <param name="userItem">売却アイテム</param>
	/// <param name="requestAmounts">売却数</param>
	public delegate void OnDecidedSellDelegate(UserItemBase userItem, long requestAmounts);

	/// <summary>
	/// 購入時用パラメータ
	/// </summary>
	public sealed class BuyParam : Param
	{
		#region Properties

		/// <summary>購入アイテム</summary>
		public ShopItemDataEntity shopItem { set; get; }
		/// <summary>決定された時の処理</summary>
		public OnDecidedBuyDelegate onDecided { set; get; }

		#endregion
	}

	/// <summary>
	/// 売却時用パラメータ
	/// </summary>
	public sealed class SellParam : Param
	{
		#region Properties

		/// <summary>売却アイテム</summary>
		public UserItemBase userItem { set; get; }
		/// <summary>決定された時の処理</summary>
		public OnDecidedSellDelegate onDecided { set; get; }
		/// <summary>キャンセル用の表示にするかどうか</summary>
		public bool isCancel { set; get; }
		/// <summary>売却しようとしたアイテムが売却不可能アイテムか判定用</summary>
		public bool isLocked { set; get; }

		#endregion
	}

	#endregion
}
