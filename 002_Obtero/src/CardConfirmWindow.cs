/*
 * Confirms a single card either for use or for purchase, the mode chosen by whether the Param
 * carries a user card or only item data. Each Open overload packs the caller's callbacks into a
 * Param and hands it to SceneManager as the scene parameter. InitWithParam then picks button
 * sprites and localized texts, InitAsync draws the card and its explanation, and the yes or no
 * button records a choice. Format runs when the window closes, invokes the callback matching the
 * recorded choice and clears the Param, so the choice must be recorded before Close.
 */
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public class CardConfirmWindow : WindowSceneRoot
{
	#region UI 変数
    /// <summary>
    /// 使用するアイテムData.
    /// </summary>
    [SerializeField]
    private CardItem _userCardItem;

    [SerializeField]
    private UILabel _explanation;

    [SerializeField]
    private Button _yesButton;

    [SerializeField]
    private UISprite _button1Label;

    [SerializeField]
    private UISprite _button2Label;

    [SerializeField]
    private UILabel _titleLabel;

    [SerializeField]
    private UILabel _confirmLabel;
	#endregion

	/// <summary>
	/// Set in InitWithParam and cleared in Format; every step in between reads it.
	/// </summary>
	private Param _param;
	/// <summary>
	/// Read by Format to pick the callback. As the first enum member, Agree is its default; the no
	/// button and ResetSelectedButtonState set it to Disagree.
	/// </summary>
	private SelectedButton _selectedButton;

	/// <summary>
	/// These are sprite names, not localization keys: InitWithParam assigns them to the UISprite
	/// widgets that act as button labels.
	/// </summary>
	private const string _use = "label_use";
	private const string _cancel = "label_cancel2";

	private const string _shop = "label_btn_shop_02";
	private const string _back = "label_btn_back";

    /// <summary>
    /// 確定時の通知
    /// </summary>
    private CompleteDelegate _onConfirm;

    public delegate void CompleteDelegate();
    public delegate void NoneItemDelegate(ItemData item);
    public delegate void UseCardDelegate(UserItemLargeData card);

    public Transform cardTransform
    {
        get { return _userCardItem.transform; }
    }
    
    public class Param
    {
        public UserItemLargeData userCard;
        public ItemData itemData;

        public UseCardDelegate onUseCardButtonClick;
        public CompleteDelegate onUseCard;
        public CompleteDelegate onShop;

        public CompleteDelegate onCancel;
    }

    /// <summary>
    /// When set, Format calls this on agreement instead of the Param's onUseCard.
    /// </summary>
    public CompleteDelegate onConfirm
    {
        set { _onConfirm = value; }
    }

    private enum SelectedButton
    {
        Agree,
        Disagree
    }

	/// <summary>
	/// 使用ウィンドウを開く
	/// バトルで使用する
	/// </summary>
    public static void Open(UserItemLargeData userCard, UseCardDelegate onUseCardButtonClick, CompleteDelegate onUseCard, CompleteDelegate onCancel)
	{
        var param = new Param()
        {
            userCard = userCard,
            onUseCardButtonClick = onUseCardButtonClick,
            onUseCard = onUseCard,
            onCancel = onCancel,
        };

        Open(param);
	}

	/// <summary>
	/// 購入ウィンドウを開く
	/// ショップで使用する
	/// </summary>
    public static void Open(ItemData itemData, CompleteDelegate onShop, CompleteDelegate onCancel)
	{
        // The shop callback is stored in onUseCard, so Format fires it through the same agreement
        // path as a card use.
        var param = new Param()
        {
            itemData = itemData,
            onUseCard = onShop,
            onCancel = onCancel,
        };

        Open(param);
	}

	public static void Open(Param param)
	{
		SceneManager.Instance.AddScene<CardConfirmWindow>(null, param);
	}

	public override void Awake()
	{
		base.Awake();
		// as the scene file wired: the yes button, and the no button
		WireTaps(new[] { _yesButton.gameObject }, new[] { "OnYesButtonClick" });
		WireTaps("OnNoButtonClick");
	}

	public override void InitWithParam(object sceneParam)
	{
        _param = (Param)sceneParam;

		string button1Label;
		string button2Label;
        string title;
        string confirm;

        // A non-null userCard selects use mode; anything else, including a Param holding only
        // itemData, gets the shop labels and texts.
        if (_param.userCard != null)
        {
            //使用カード
            button1Label = _use;
            button2Label = _cancel;

            title = Localization.instance.Get("card_Confirm_window_title_use");
            confirm = Localization.instance.Get("card_Confirm_window_confirm_use");
        }
        else
        {
            //買物カード
            button1Label = _shop;
            button2Label = _back;

            title = Localization.instance.Get("card_Confirm_window_title_shop");
            confirm = Localization.instance.Get("card_Confirm_window_confirm_shop");
        }

		_button1Label.spriteName = button1Label;
		// MakePixelPerfect resizes each label sprite to its new image's native size, since the two
		// modes use different label art.
		_button1Label.MakePixelPerfect();
		_button2Label.spriteName = button2Label;
		_button2Label.MakePixelPerfect();
        _titleLabel.text = title;
        _confirmLabel.text = confirm;
		base.InitWithParam(sceneParam);
	}

	public override void InitAsync(System.Action onComplete)
	{
        // Use mode looks up the master item to draw the owned card and its explanation; shop mode
        // draws the item data with an amount of 0.
        if (_param != null && _param.userCard != null)
        {
            //ユーザアイテム.
            var userCard = _param.userCard;
            
            //アイテム詳細.
            var item = MasterDataManager.GetItem(userCard.itemId);

            //カード絵を表示
            _userCardItem.gameObject.SetActive(true);

            //カード情報.
            _userCardItem.SetCard(userCard, item);

            // 説明.
            //　カード、特殊カードに限らず.
            _explanation.text = item.explanation;
        }
        else if (_param.itemData != null)
        {
            _userCardItem.gameObject.SetActive(true);

            //カード情報.
            _userCardItem.SetCard(_param.itemData, 0);

            // 説明.
            //　カード、特殊カードに限らず.
            _explanation.text = _param.itemData.explanation;
        }
        else
        {
            Debug.LogError("_userCard null");
        }

		base.InitAsync(onComplete);
	}

    protected override void OnPopupCompleted()
    {
        base.OnPopupCompleted();
        // During the first tutorial a talk scene plays once the popup finishes, then
        // OnTutGuideComplete lifts the yes button out of the tutorial layer and spotlights it.
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            var state = TutorialServiceGenerated.New().GetFirstTutorialState();
            TalkLargeScene.Open(state.storyInfo.cardUseConfirm, OnTutGuideComplete);
        }
    }

    private void OnTutGuideComplete()
    {
        TutorialManager.Instance.ChangeLayer(_yesButton.gameObject, false);
        TutorialManager.Instance.spotlight.Show(_yesButton.transform);
    }

    public void SetActiveCardObject(bool isActive)
    {
        if (_userCardItem != null && _userCardItem.gameObject != null)
        {
            _userCardItem.gameObject.SetActive(isActive);
        }
    }

	#region UI Event
	private void OnYesButtonClick()
	{
		_selectedButton = SelectedButton.Agree;

        // In use mode the window stays open after this call; only shop mode, with no user card and
        // some item data, closes here and so reaches Format with Agree.
        if (_param != null && _param.onUseCardButtonClick != null)
        {
            _param.onUseCardButtonClick(_param.userCard);
        }

        if (_param.userCard == null && _param.itemData != null)
        {
            Close();
        }
	}

	private void OnNoButtonClick()
	{
		_selectedButton = SelectedButton.Disagree;
		Close();
	}

	/// <summary>
	/// 選択されて閉じられた際のコールバック
	/// </summary>
	public override void Format()
	{
		// Agreement runs _onConfirm if one was set, otherwise the Param's onUseCard (use or
		// purchase). Any other choice runs onCancel. Each callback may be null.
		if (_selectedButton == SelectedButton.Agree)
		{
			if (_onConfirm != null)
			{
				_onConfirm.Invoke();
			}
            else
            {
            if (_param.onUseCard != null)
            {
                //使用 or 購入
                _param.onUseCard.Invoke();
            }
            }
        }
        else
        {
            //キャンセル
            if (_param.onCancel != null)
            {
                _param.onCancel.Invoke();
            }
        }

        // Clearing the Param drops the caller's callbacks so they are not held past this close.
        _param = null;

		base.Format();
	}

    /// <summary>
    /// 閉じるUIがタップされた際の挙動を実装してください
    /// </summary>
    public override bool TryClose()
    {
        // An outside tap counts as a no, so it ends in onCancel through Format.
        OnNoButtonClick();
        return true;
    }
	#endregion
    /// <summary>
    /// SO:StackOverFlow対策として
    /// 1. 先にSetActive(falseしてから)
    /// 2. このメソッドで状態リセットしてから
    /// 3. SetActive(trueする)
    /// 
    /// という方法でアクションゲームから使用したカードを使えるようにします
    /// </summary>
    public void ResetSelectedButtonState()
    {
        // Disagree is the neutral state: a Format after this reset runs onCancel, not a confirm
        // callback.
        _selectedButton = SelectedButton.Disagree;
    }
}
