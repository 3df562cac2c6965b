/*
 * Shows a dialog for one item, product or user item, with an icon, a title, a message with an
 * optional header, an optional count row, a close button and an optional second action button.
 * Init clears all state, so it must run before InitWithParam, which stores a WindowParams or
 * builds one from an int item id. StartScene runs SetUp only when parameters exist. SetUp swaps
 * the caller's button callbacks for OnTapClose and OnTapAnother. These remember which callback to
 * run, and OnClose restores the originals before invoking the remembered one.
 */
using UnityEngine;
using Obtero;

/// <summary>
/// アイテム用のダイアログ.
/// 概要の文章とアイコンと何らかのボタン。閉じるのみのものも、他の処理に進むボタンもあり得る。
/// 実行内容はパラメータとして渡す.
/// 余談:唯一、initメソッドの呼ばれ方が普通と違う。_isInitedの判定はベースで行わないといけないので注意.
/// </summary>
public class ItemDialogWindow: WindowSceneRoot
{
    #region Constants
    /// <summary>
    /// With a header shown, the message label sits 39 units lower to leave room for the header
    /// label. Without one it goes back to the local origin.
    /// </summary>
    private static readonly Vector3 _messageLabelPositionWithHeader = new Vector3(0, -39, 0);
    private static readonly Vector3 _messageLabelPositionWithoutHeader = Vector3.zero;
    /// <summary>
    /// The background is 16 units taller (296 against 280) when the count row is visible, and SetUp
    /// picks one of these two heights.
    /// </summary>
    private const int _contentBackgroundHeightWithAmount = 296;
    private const int _contentBackgroundHeightWithoutAmount = 280;
    #endregion

    #region SerializeField
    [SerializeField]
    private UIWidget _contentBackgroundWidget;
    [SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private UILabel _titleLabel;
    [SerializeField]
    private UILabel _messageLabel;
    [SerializeField]
    private GameObject _messageHeaderGameObject;
    [SerializeField]
    private UILabel _messageHeaderLabel;
    [SerializeField]
    private GameObject _itemCountGameObject;
    [SerializeField]
    private UILabel _itemCountLabel;
    [SerializeField]
    private NumberImage _itemCountImage;
    [SerializeField]
    private UITable _buttonsTable;
    [SerializeField]
    private Button _closeActionButton;
    [SerializeField]
    private Button _anotherActionButton;
    #endregion

    #region Members
    /// <summary>
    /// Set by InitWithParam and read by StartScene, SetUp and OnClose. While it is null, StartScene
    /// skips SetUp.
    /// </summary>
    private WindowParams _windowParams = null;
    /// <summary>
    /// Callback chosen by whichever button was tapped. OnClose runs it once and then clears it.
    /// </summary>
    private System.Action _onCloseAction = null;
    /// <summary>
    /// Caller's original close and action callbacks, saved by SetUp before the params are pointed
    /// at this window's own handlers.
    /// </summary>
    private System.Action _onTapClose = null;
    private System.Action _onTapAnother = null;
    #endregion

    #region Methods
    /// <summary>
    /// 描画されるまでの初期化処理
    /// </summary>
    public override void Init()
    {
        // Every field that SetUp or OnClose reads is cleared, so a reused window keeps nothing
        // from its previous display. The buttons table stays hidden until SetUp has configured it.
        base.Init();
        _onCloseAction = null;
        _onTapAnother = null;
        _onTapClose = null;
        _windowParams = null;

        _itemIcon.FormatData();
        _itemCountGameObject.SetActive(false);
        _messageLabel.text = string.Empty;
        _buttonsTable.gameObject.SetActive(false);
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // Only two parameter types are understood: a ready WindowParams, or an int item id that is
        // looked up in master data and wrapped through the item constructor. Any other type leaves
        // _windowParams null, so StartScene only logs a warning.
        if (sceneParam is WindowParams)
        {
            _windowParams = sceneParam as WindowParams;
        }
        else if (sceneParam is int)
        {
            var itemId = (int)sceneParam;
            var item = Obtero.Common.MasterDataManager.GetItem(itemId);
            if (item == null)
            {
                Debug.LogError("道具主程式不存在:" + (int)sceneParam);
            }
            _windowParams = new WindowParams(item);
        }
    }

    /// <summary>
    /// パラメータつきの初期化。コンストラクタが呼ばれないのでこちらを使用
    /// </summary>
    /// <param name="windowParams">パラメータ</param>
    public void InitWithParam(WindowParams windowParams)
    {
        // This overload is picked at compile time when the caller holds a WindowParams reference,
        // and it stores it without the type checks of the object overload.
        base.InitWithParam(windowParams);

        _windowParams = windowParams;
    }

    /// <summary>
    /// 描画開始時の処理
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();

        // SetUp dereferences the params throughout, so it is only called when they exist.
        if (_windowParams != null)
        {
            SetUp();
        }
        else
        {
            Debug.LogWarning("Window-Parameter(_windowParams) is Null.");
        }
    }

    /// <summary>
    /// 描画時の処理
    /// </summary>
    protected virtual void SetUp()
    {
        //必要なデータは用意されているものとみなす
        //パラメータセット
        string title = _windowParams.windowTitle;

        //───アイテム画像────
        if (_windowParams.product != null)
        {//product指定
            // Product is checked first because its setter also fills item, so a params built from
            // a product would match the item branch too. Without an explicit title, the product
            // name is used.
            _itemIcon.SetData(_windowParams.product);
            if (string.IsNullOrEmpty(title))
            {
                title = _windowParams.product.GetProductName();
            }
        }
        else if (_windowParams.item != null)
        {//item指定
            // A user game item is shown from its user data, a master GameItemData by its id, and
            // any other item through SetItemData by id. The displayed amount is always 1.
            if (_windowParams.userItem != null && _windowParams.userItem is Obtero.Models.Data.UserGameItemLargeData)
            {//スキルは特殊処理を通す必要がある
                _itemIcon.SetGameItemData((Obtero.Models.Data.UserGameItemLargeData)_windowParams.userItem, amount: 1);
            }
            else if (_windowParams.item is Obtero.Models.Data.GameItemData)
            {
                //id指定
                _itemIcon.SetGameItemData(_windowParams.item.id, amount: 1);
            }
            else
            {
                _itemIcon.SetItemData(_windowParams.item.id, amount: 1);
            }

            if (string.IsNullOrEmpty(title))
            {
                title = _windowParams.item.name;
            }
        }
        else
        {
            // With neither product nor item, an error icon is shown and the title stays whatever
            // windowTitle holds.
            Debug.LogWarning("Item is null");
            _itemIcon.SetErrorData(amount: 1);
        }

        //───タイトル＆メッセージ────
        _titleLabel.text = title;

        // An explicit message wins and shows no header. Otherwise the item's explanation is shown
        // under the localized "explanation" header, which becomes "effect" for the recovery and
        // card item categories. With neither, the label keeps the empty text set by Init.
        string messageHeader = null;
        if (!string.IsNullOrEmpty(_windowParams.message))
        {
            _messageLabel.text = _windowParams.message;
        }
        else if (_windowParams.item != null)
        {
            _messageLabel.text = _windowParams.item.explanation;
            messageHeader = Localization.instance.Get("explanation");

            if (_windowParams.item is Obtero.Models.Data.ItemData)
            {
                switch (((Obtero.Models.Data.ItemData)_windowParams.item).category)
                {
                    case Obtero.Models.Data.ItemData.Category.RecoveryItem:
                    case Obtero.Models.Data.ItemData.Category.CardItem:
                        messageHeader = Localization.instance.Get("effect");  // 回復アイテムと、カードアイテムは効果説明
                        break;
                }
            }
        }

        if (!string.IsNullOrEmpty(messageHeader))
        {
            _messageHeaderGameObject.SetActive(true);
            _messageHeaderLabel.text = messageHeader;
            _messageLabel.transform.localPosition = _messageLabelPositionWithHeader;
        }
        else
        {
            _messageHeaderGameObject.SetActive(false);
            _messageLabel.transform.localPosition = _messageLabelPositionWithoutHeader;
        }

        //所持数
        if(_windowParams.userItem != null && _windowParams.userItem is Obtero.Models.Data.UserItemLargeData)
        {
            // A user item of type UserItemLargeData shows its held amount. Otherwise a product
            // with an amount above zero shows that amount. For example, amount 5 shows 5 with
            // height 296, while amount 0 hides the row and uses 280.
            _itemCountLabel.text = Localization.instance.Get("having_amount");
            _itemCountGameObject.SetActive(true);
            var havingAmount = ((Obtero.Models.Data.UserItemLargeData)_windowParams.userItem).havingAmount;
            _itemCountImage.SetNumber(havingAmount);
            _contentBackgroundWidget.height = _contentBackgroundHeightWithAmount;
        }
        else if(_windowParams.product != null && _windowParams.product.amount > 0)
        {
			_itemCountLabel.text = Localization.instance.Get("item_count");
            _itemCountGameObject.SetActive(true);
            _itemCountImage.SetNumber(_windowParams.product.amount);
            _contentBackgroundWidget.height = _contentBackgroundHeightWithAmount;
        }
        else
        {
			_itemCountGameObject.SetActive(false);
            _contentBackgroundWidget.height = _contentBackgroundHeightWithoutAmount;
        }

        //───ボタンの設置───
        Button.ButtonParams anothorBtnParams = _windowParams.actionButtonParams;
        // The second button appears only when its params exist, a callback is set and a sprite
        // name is given. Missing any of these hides it and clears _onTapAnother.
        if (anothorBtnParams != null && anothorBtnParams.onClicked != null && !string.IsNullOrEmpty(anothorBtnParams.spriteName))
        {//もう一つのボタンあり(ボタン以外の処理をする為、保持してクリック処理を書き換える)
            _onTapAnother = anothorBtnParams.onClicked;
            // This overwrites onClicked on the caller's params object; OnClose puts the original
            // callback back so the same params can open the window again.
            anothorBtnParams.onClicked = OnTapAnother;
            _anotherActionButton.gameObject.SetActive(true);
            _anotherActionButton.SetUp(anothorBtnParams);
        }
        else
        {//もう一つのボタンを無効化
            _onTapAnother = null;
            _anotherActionButton.gameObject.SetActive(false);
        }

        Button.ButtonParams closeBtnParams = _windowParams.closeButtonParams;
        // The close button is always configured, because every WindowParams constructor creates
        // its params. If its callback is null, closing runs nothing extra.
        _onTapClose = closeBtnParams.onClicked;
        closeBtnParams.onClicked = OnTapClose;
        _closeActionButton.SetUp(closeBtnParams);

        // Repositioning is requested before the table is shown, so the layout reflects whether the
        // second button is active.
        _buttonsTable.repositionNow = true;
        _buttonsTable.gameObject.SetActive(true);
    }

    /// <summary>
    /// 閉じる処理
    /// </summary>
    private void OnTapClose()
    {
        //パラメータに渡された処理の記憶
        _onCloseAction = _onTapClose;
        // The callback is only remembered here. OnClose runs it after the caller's params have
        // been restored.
        Close();
    }

    /// <summary>
    /// 次のアクション(実行時に閉じる)
    /// </summary>
    private void OnTapAnother()
    {
        //パラメータに渡された処理の記憶
        _onCloseAction = _onTapAnother;
        // Like OnTapClose, but it remembers the caller's action callback instead of the close
        // callback.
        Close();
    }

    /// <summary>
    /// シーンが閉じる際に呼ばれる処理
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();

        // The caller's callbacks are put back on the params so they can open the window again.
        if (_windowParams != null)
        {
            Button.ButtonParams actionParams = _windowParams.actionButtonParams;
            // Delegate equality compares the target and the method, so a new delegate for
            // OnTapAnother on this instance matches the one SetUp stored. A callback the caller
            // has already replaced is left alone.
            if (actionParams != null && actionParams.onClicked == (System.Action)OnTapAnother)
            {
                actionParams.onClicked = _onTapAnother;
            }
            if (_windowParams.closeButtonParams.onClicked == (System.Action)OnTapClose)
            {
                _windowParams.closeButtonParams.onClicked = _onTapClose;
            }
        }

        // This runs after the restoration, so a callback that reopens the window with the same
        // params sees the caller's callbacks again. Clearing it afterwards makes it run only once.
        if (_onCloseAction != null)
        {
            //指定されたコールバックの呼び出し
            _onCloseAction();
            _onCloseAction = null;
        }
    }

    /// <summary>
    /// 削除
    /// </summary>
	public override bool TryClose()
	{
		// Closing from outside also goes through OnTapClose, so the caller's close callback still
		// runs. It always reports success.
		OnTapClose();

		return true;
	}

    #endregion

    #region Nested Classes
    /// <summary>
    /// ウィンドウ初期化用パラメータ
    /// </summary>
    public class WindowParams
    {
        #region Members
		/// <summary>
		/// Setting userItem or product also sets item, so item holds the master data that SetUp
		/// reads for names and explanations, whichever constructor was used.
		/// </summary>
		private Obtero.Models.Data.ItemBase _item;
        private Obtero.Models.Data.UserItemBase _userItem;
		private Obtero.Models.Data.ProductEntity _product;
        #endregion

        #region プロパティ
        /// <summary>
        /// タイトル
        /// </summary>
        public string windowTitle
        {
            get;
            set;
        }

        /// <summary>
        /// 説明文
        /// </summary>
        public string message
        {
            get;
            set;
        }

        /// <summary>
        /// アイテムデータ
        /// </summary>
		public Obtero.Models.Data.ItemBase item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
            }
        }

        /// <summary>
        /// ユーザーアイテムデータ
        /// </summary>
        public Obtero.Models.Data.UserItemBase userItem
        {
            get
            {
                return _userItem;
            }
            set
            {
                _userItem = value;
                // Keeps item in step with the user item's master data, and sets it to null when
                // the user item is null.
                item = _userItem != null ? _userItem.masterData : null;
            }
        }

        /// <summary>
        /// プロダクトデータ
        /// </summary>
		public Obtero.Models.Data.ProductEntity product
        {
            get
            {
                return _product;
			}
            private set
            {
                _product = value;
                // A product also fills item from its item base. Because the setter is private,
                // product can only be set through the constructor.
                item = _product.GetItemBase();
            }
        }

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        public Button.ButtonParams closeButtonParams
        {
            get;
            private set;
        }

        /// <summary>
        /// もうひとつのボタン
        /// </summary>
        public Button.ButtonParams actionButtonParams
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// マスターアイテムから作成
        /// </summary>
        /// <param name="item">アイテムデータ</param>
        public WindowParams(Obtero.Models.Data.ItemBase item)
        {
            this.item = item;

            SetCloseButton();
        }

        /// <summary>
        /// ユーザーアイテムから作成
        /// </summary>
        /// <param name="userItem">アイテムデータ</param>
        public WindowParams(Obtero.Models.Data.UserItemBase userItem)
        {
            this.userItem = userItem;

            SetCloseButton();
        }

        /// <summary>
        /// プロダクトから作成
        /// </summary>
        /// <param name="product">アイテムデータ</param>
        public WindowParams(Obtero.Models.Data.ProductEntity product)
        {
            this.product = product;

            SetCloseButton();
        }

        /// <summary>
        /// ボタン初期化
        /// </summary>
        private void SetCloseButton()
        {
            // Each constructor creates a fresh close button with no callback. Callers may still
            // attach onClicked to it, since only the property itself is read-only.
            closeButtonParams = new Button.ButtonParams(
                "btn_txt_close"
            );
        }
        #endregion
    }
    #endregion
}
