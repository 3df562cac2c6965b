/*
 * Confirmation window for buying a shop item or selling a cutie item. Awake wires the close and
 * decide handlers and the counter, and builds the four effect rows at runtime; InitWithParam then
 * fills the window from a BuyParam or SellParam. Selling a growth item shows its effect rows and
 * wait time, while cure and utility items and every purchase show a plain description. The counter
 * reprices the total, and OnClose passes the item and the chosen amount to onDecided only after
 * decide was pressed.
 */
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;


public class ShopCutieItemConfirmWindow : WindowSceneRoot
{
	/// <summary>
	/// Upper limit of the sell counter. The buy counter's limit is instead read from
	/// MasterDataManager each time SetUpAsBuy runs.
	/// </summary>
	public static readonly int MaxSellRequestAmountNum = 20;

	#region SerializeFields

	/// <summary>
	/// Shown only for a sold growth item; _contentForOther takes its place in every other case.
	/// </summary>
	[SerializeField] GameObject _contentForCutieGrouth;
	[SerializeField] EffectValues[] _effectValues;
	[SerializeField] NumberImage _timeNumber;
	[SerializeField] UILabel _timeUnit;

	[SerializeField] GameObject _contentForOther;

	[SerializeField] UILabel _detailForCutieGrouth;
	[SerializeField] UILabel _detailForOther;


	/// <summary>アイテム－アイコン</summary>
	[SerializeField] private ItemIcon _itemIcon;
	/// <summary>現在の所持数</summary>
	[SerializeField] private NumberImage _currentAmount;
	/// <summary>アイテム－名前</summary>
	[SerializeField] private UILabel _itemName;
	/// <summary>お金のアイコン</summary>
	[SerializeField] private UISprite _moneyIcon;
	/// <summary>値段</summary>
	[SerializeField] private NumberImage _valueLabel;
	/// <summary>購入数のタイトル</summary>
	[SerializeField] private UILabel _requestAmountsTitle;
	/// <summary>購入数</summary>
	[SerializeField] private StepCounter _requestAmounts;
	/// <summary>決定ボタン</summary>
	[SerializeField] private Button _decideButton;

	#endregion

	#region Fields

	/// <summary>params</summary>
	private Param _params;
	/// <summary>決定したかどうか</summary>
	private bool _isDecided;

	/// <summary>キャラのセリフ</summary>
	[SerializeField] private TypingText _characterSerifText;
	/// <summary>キャラ</summary>
	[SerializeField] private CharacterPicture _character;
	/// <summary>購入確認モーダル時の、カズキのセリフ</summary>
	private string _characterSerif;

	#endregion

	#region Overrides

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: its close and decide buttons
		WireTaps("OnTapClose");
		WireTaps(new GameObject[] { _decideButton.gameObject }, new string[] { "OnTapDecide" });
		// as the prefab wired: the counter reports its amount here
		_requestAmounts.eventReceiver = gameObject; _requestAmounts.methodName = "OnChangeRequestAmount";
		// as the prefab filled: the growth content's four effect rows (love, vitality, intelligence, charm), each a number, its units and its arrows
		_effectValues = new EffectValues[4];
		for (int i = 0; i < _effectValues.Length; i++)
		{
			// Each row is a new widget under the growth content, named by its index. It holds a
			// number, two labels and two arrow sprites.
			GameObject row = NGUITools.AddChild<UIWidget>(_contentForCutieGrouth).gameObject; row.name = "_effectValues" + i;
			_effectValues[i] = new EffectValues { number = NGUITools.AddChild<NumberImage>(row), pt = NGUITools.AddChild<UILabel>(row), lv = NGUITools.AddChild<UILabel>(row), upArrow = NGUITools.AddChild<UISprite>(row).gameObject, downArrow = NGUITools.AddChild<UISprite>(row).gameObject };
		}
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// A param of any other type leaves _params null. SetUp then returns at once, and OnClose
		// reports nothing.
		_params = sceneParam as Param;

		SetUp();
	}

	public override void StartScene()
	{
		_characterSerifText.text = string.Empty;
		base.StartScene();
	}

	#endregion

	#region SetUp

	private void SetUp()
	{
		if (_params == null) return;

		if (_params is BuyParam)
		{
			// A purchase always uses the plain description; growth details appear only on the sell
			// path.
			SetUpAsBuy((_params as BuyParam).shopItem);
		}
		else if (_params is SellParam)
		{
			SetUpAsSell((_params as SellParam).cutieItem);
		}
	}

	/// <summary>
	/// 買う時の設定
	/// </summary>
	protected virtual void SetUpAsBuy(ShopItemDataEntity item)
	{
		_itemIcon.SetShopItemData(item);
		_itemName.text = item.GetName();

		_contentForCutieGrouth.SetActive(false);
		_contentForOther.SetActive(true);

		_detailForOther.text = item.GetExplanation();

		_requestAmounts.SetUp(1);
		_requestAmountsTitle.text = "購入數";
		_requestAmounts.maxValue = MasterDataManager.maxItemHavingAmount;

		_decideButton.SetUp(new Button.ButtonParams("btn_txt_buy_yellow", null, SeId.Button, false, null, "btn_l_yellow"));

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

		_moneyIcon.MakePixelPerfect();
		_characterSerif = Localization.instance.Get("shop_confirm_buy_serif");
	}

	/// <summary>
	/// 売る時の設定
	/// </summary>
	protected virtual void SetUpAsSell(CutieItemEntity cutieItem)
	{
		// Only these three classes set the icon, content and description. Any other
		// CutieItemEntity still gets its name, counter and price, but those three parts are left
		// as they were.
		if (cutieItem is UserCutieGrowthItemData)
		{
			_itemIcon.SetCutieGrowthItemData(cutieItem.GetItemId(), 1);

			_contentForCutieGrouth.SetActive(true);
			_contentForOther.SetActive(false);

			_detailForCutieGrouth.text = cutieItem.GetExplanation();

			var master = (cutieItem as UserCutieGrowthItemData).master;

			// Each row shows the gauge effect if it is non-zero, and otherwise the level effect;
			// see UpdateNumber.
			UpdateNumber(ref _effectValues[0], master.loveEffect, master.loveGaugeEffect);
			UpdateNumber(ref _effectValues[1], master.vitalityEffect, master.vitalityGaugeEffect);
			UpdateNumber(ref _effectValues[2], master.intelligenceEffect, master.intelligenceGaugeEffect);
			UpdateNumber(ref _effectValues[3], master.charmEffect, master.charmGaugeEffect);

			// Minutes are shown when positive, otherwise seconds. With 0 minutes and waitSeconds
			// of 45, the window shows 45 with the seconds unit; with 2 minutes it shows 2 with the
			// minutes unit.
			var minute = master.GetWaitMinute();
			_timeNumber.SetNumber(minute > 0 ? minute : master.waitSeconds);
			_timeUnit.text = minute > 0 ? "分" : "秒";
		}
		else if (cutieItem is UserCutieCureItemData)
		{
			_itemIcon.SetCutieCureItemData(cutieItem.GetItemId(), 1);

			_contentForCutieGrouth.SetActive(false);
			_contentForOther.SetActive(true);

			_detailForOther.text = cutieItem.GetExplanation();
		}
		else if (cutieItem is UserCutieUtilityItemData)
		{
			_itemIcon.SetCutieUtilityItemData(cutieItem.GetItemId(), 1);

			_contentForCutieGrouth.SetActive(false);
			_contentForOther.SetActive(true);

			_detailForOther.text = cutieItem.GetExplanation();
		}

		_itemName.text = cutieItem.GetName();
		_requestAmounts.SetUp(1);
		_requestAmountsTitle.text = "賣出數";
		// The counter runs from 1 to the held count capped at 20. With 8 held it allows 1 to 8,
		// while the held display always shows the uncapped number.
		var currentAmount = _params.currentAmount;
		if (currentAmount > MaxSellRequestAmountNum)
		{
			currentAmount = MaxSellRequestAmountNum;
		}

		_currentAmount.SetNumber(_params.currentAmount);
		_requestAmounts.SetUpControlValues(1, currentAmount, 1);

		var coinValue = 0;
		if (_params is SellParam)
		{
			var sellParam = _params as SellParam;
			coinValue = sellParam.cutieItem.GetSaleCoin();
		}

		_decideButton.SetUp(new Button.ButtonParams("window-shop_btn_txt_sell", null, SeId.Button, false, null, "btn_l_yellow"));
		// There is no cancel, lock or equipped state here; the button works whenever the sale coin
		// is above 0.
		_decideButton.IsEnabled = coinValue > 0;

		_moneyIcon.spriteName = "header_coin";
		_moneyIcon.MakePixelPerfect();
		_characterSerif = Localization.instance.Get("shop_confirm_sell_serif");
	}

	/// <summary>
	/// Gauge wins over level: a non-zero gauge is shown in pt, otherwise a non-zero level in Lv,
	/// otherwise 0 pt. The number shows the magnitude, and the color and arrow show the sign. For
	/// example, gauge -3 shows 3 pt in blue with the down arrow, and level 2 with gauge 0 shows 2
	/// Lv in red with the up arrow.
	/// </summary>
	private void UpdateNumber(ref EffectValues values, int level, int gauge)
	{
		if (gauge != 0)
		{
			values.color = gauge > 0 ? Color.red : gauge < 0 ? Color.blue : Color.black;
			values.number.SetNumber(Mathf.Abs(gauge));
			values.pt.text = "pt";
			values.lv.text = string.Empty;
			values.upArrow.SetActive(gauge > 0);
			values.downArrow.SetActive(gauge < 0);
		}
		else if (level != 0)
		{
			values.color = level > 0 ? Color.red : level < 0 ? Color.blue : Color.black;
			values.number.SetNumber(Mathf.Abs(level));
			values.pt.text = string.Empty;
			values.lv.text = "Lv";
			values.upArrow.SetActive(level > 0);
			values.downArrow.SetActive(level < 0);
		}
		else
		{
			values.color = Color.black;
			values.number.SetNumber(0);
			values.pt.text = "pt";
			values.lv.text = string.Empty;
			values.upArrow.SetActive(false);
			values.downArrow.SetActive(false);
		}
	}

	/// <summary>
	/// Awake fills these references at runtime. The set-only color pushes one color to the number
	/// and both labels at once; the arrows keep their own color.
	/// </summary>
	[System.Serializable]
	public class EffectValues
	{
		public NumberImage number;
		public UILabel pt;
		public UILabel lv;
		public GameObject upArrow;
		public GameObject downArrow;

		public Color color
		{
			set
			{
				number.color = pt.color = lv.color = value;
			}
		}
	}

	#endregion

	public override void InitAsync( System.Action onComplete)
	{
		base.InitAsync( onComplete);
	}

	public override void Init()
	{
		base.Init();
		_character.SetUp(105, CharacterPicture.Size.Large);
	}

	#region Events

	/// <summary>
	/// 購入数を変更した時
	/// </summary>
	/// <param name="value">新しい値</param>
	public void OnChangeRequestAmount(long value)
	{
		// Total equals the unit price (or the sale coin when selling) times the chosen amount. For
		// example, a sale coin of 30 with 4 chosen shows 120.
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
				_valueLabel.SetNumber(sellParam.cutieItem.GetSaleCoin() * value);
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
						sellParam.onDecided(sellParam.cutieItem, _requestAmounts.currentValue);
					}
				}
			}
		}

		// The base close runs only after the decision has been reported.
		base.OnClose();
	}

	public override void Format()
	{
		// Only the base reset runs; this window resizes no widgets that would need restoring.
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
	/// <param name="cutieItem">売却アイテム</param>
	/// <param name="requestAmounts">売却数</param>
	public delegate void OnDecidedSellDelegate(CutieItemEntity cutieItem, long requestAmounts);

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
		public CutieItemEntity cutieItem { set; get; }
		/// <summary>決定された時の処理</summary>
		public OnDecidedSellDelegate onDecided { set; get; }

		#endregion
	}

	#endregion
}
