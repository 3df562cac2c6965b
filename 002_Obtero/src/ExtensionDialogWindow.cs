/*
 * Dialog for one extension panel. It shows the name and explanation from the panel's elemental
 * attribute, parameters, the item icon, two skill slots, color-themed backgrounds, a close button,
 * an optional action button and a lock toggle. InitWithParam fills the views from WindowParam,
 * then ButtonsSetting wires the buttons. OnTapClose and OnTapAnother store the caller's handler in
 * _onCloseAction and call Close; OnClose then runs it and onCloseDelegate, each once. Tapping a
 * skill icon pops the dialog down and opens a skill detail window, whose close pops this dialog
 * back up and reruns ButtonsSetting.
 */
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using static Obtero.Const;

/// <summary>
/// 拡張パネルダイアログ
/// </summary>
public class ExtensionDialogWindow : WindowSceneRoot
{
    // =========================================================================
    // SerializeField
    // =========================================================================

	/// <summary>
    /// アイテム名ラベル
    /// </summary>
	[SerializeField]
	private UILabel _titleLabel;

    /// <summary>
    /// アイコンのルートオブジェクト
    /// Lock機能追加に伴い追加
    /// </summary>
    [SerializeField]
	private GameObject _itemIconRoot;
    
    /// <summary>
    /// アイテムアイコン
    /// </summary>
	[SerializeField]
	private ItemIcon _itemIcon;

    /// <summary>
    /// パラメータ表示コンポーネント
    /// </summary>
	[SerializeField]
	private PersonalEquipedParameters _parameterView;

    /// <summary>
    /// 説明ラベル
    /// </summary>
	[SerializeField]
	private UILabel _descriptionLabel;

    /// <summary>
    /// 「閉じる」、もしくは「アクション」ボタン。（出力パラメータによっては使われない場合あり）
    /// 「決定」ボタンなど状況次第で見た目を変える場合がある。
    /// </summary>
	[SerializeField]
	private Button _closeActionButton;

    /// <summary>
    /// 「閉じる」、「アクション」以外を選んだ時に押されるボタン。
    /// </summary>
	[SerializeField]
	private Button _anotherActionButton;

    /// <summary>
    /// ボタンたちを入れているテーブル
    /// </summary>
	[SerializeField]
	private UITable _buttonsTable;

    /// <summary>
    /// スキルアイコン
    /// </summary>
	[SerializeField]
	private SkillIcon _skillIcon1;

    /// <summary>
    /// Empty
    /// </summary>
	[SerializeField]
	private SkillEmpty _skillEmpty1;

    /// <summary>
    /// スキルアイコン
    /// </summary>
	[SerializeField]
	private SkillIcon _skillIcon2;

    /// <summary>
    /// Empty
    /// </summary>
	[SerializeField]
	private SkillEmpty _skillEmpty2;

    /// <summary>
    /// 战线底色
    /// </summary>
	[SerializeField]
	private UISprite _background;

    /// <summary>
    /// スキルアイコン頭文字色
    /// </summary>
	[SerializeField]
	private UISprite _skillIconHeadLine;

    /// <summary>
    /// 拡張パネルロックボタン
    /// </summary>
	[SerializeField]
	private Button _lockButton;

    /// <summary>
    /// 拡張錠ロックボタン画像
    /// </summary>
	[SerializeField]
	private UISprite _lockButtonSprite;

    // =========================================================================
    // フィールド
    // =========================================================================

    /// <summary>
    /// ウィンドウパラメータ
    /// </summary>
    private WindowParam _param;

    /// <summary>
    /// 閉じる直前に実行される処理。
    /// </summary>
    private System.Action _onCloseAction;

    /// <summary>
    /// 「閉じる」が押された時に実行される。
    /// </summary>
    private System.Action _onTapClose;

    /// <summary>
    /// 「アクション」が押された時に実行される。
    /// </summary>
    private System.Action _onTapAnother;

    /// <summary>
    /// False while the skill detail window is open over this dialog, and TryClose refuses to close
    /// during that time. Init does not reset it.
    /// </summary>
    private bool _isPopUp = true;

    // =========================================================================
    // デリゲート
    // =========================================================================

    /// <summary>
    /// デリゲート
    /// </summary>
    public delegate void OnCloseDelegate();

    // =========================================================================
    // クラス/構造体/列挙
    // =========================================================================

    /// <summary>
    /// 表示設定パラメータ
    /// </summary>
    public class WindowParam
    {
        /// <summary>
        /// The close button always gets the "btn_txt_close" sprite with no handler.
        /// actionButtonParams stays null, so no action button appears unless the caller sets it.
        /// isDisplayProtectIcon is stored as isDisplayLockIcon.
        /// </summary>
        public WindowParam(
        SpriteNameUtil.ColorType coloType = SpriteNameUtil.ColorType.Default, 
        bool isDisplayProtectIcon = false, 
        bool isCanChangeLock = false,
        OnCloseDelegate onCloseDelegate = null)
        {
            closeButtonParams = new Button.ButtonParams
            (
                "btn_txt_close",
                null,
                SeId.Button
            );

            //戦線カラー
            this.colorType = coloType;

            //ロック表示
            isDisplayLockIcon = isDisplayProtectIcon;

            //ロック機能
            this.isCanChangeLock = isCanChangeLock;

            this.onCloseDelegate = onCloseDelegate;
        }

        /// <summary>
        /// InitWithParam reads gameItem from this without checking, so callers must set it before
        /// opening the dialog.
        /// </summary>
        public UserExtensionLargeData userExtension { get; set; }
        public FieldingPositionType positionType { get; set; }
        public Button.ButtonParams closeButtonParams { get; private set; }
        public Button.ButtonParams actionButtonParams { get; set; }
        public SpriteNameUtil.ColorType colorType { get; private set; }
        public bool isDisplayLockIcon { get; private set; }
        public bool isCanChangeLock { get; private set; }
        /// <summary>
        /// Cleared after OnClose calls it, so it runs at most once per open.
        /// </summary>
        public OnCloseDelegate onCloseDelegate;
    }

    // =========================================================================
    // Method
    // =========================================================================

    public override void Awake()
    {
        // WireTaps sends taps on the lock button to OnTapLockButton by method name.
        base.Awake();
        // as the prefab wired: the lock button
        WireTaps(new GameObject[] { _lockButton.gameObject }, new string[] { "OnTapLockButton" });
    }

    public override void Init()
    {
        // Resets per-open state. The button table stays hidden until ButtonsSetting shows it.
        base.Init();

        // ラベルが見えると格好悪いので初期では空文字にしておく。
        _descriptionLabel.text = string.Empty;

        // そもそもボタンも非表示にしておく。
        _buttonsTable.gameObject.SetActive(false);

        _onTapClose = null;
        _onTapAnother = null;
        _onCloseAction = null;

        _param = null;
    }

    /// <summary>
    /// パラメータ設定
    /// </summary>
    /// <param name="sceneParam"></param>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A null parameter returns early, leaving the labels blank and the buttons hidden.
        _param = (WindowParam)sceneParam;
        if (_param == null) return;

        if (_lockButton != null)
        {
            // Hidden by default. ButtonsSetting shows it only when the lock can be changed and a
            // lock sprite is assigned.
            _lockButton.gameObject.SetActive(false);
        }

        // タイトル
        var elementalAttribute = _param.userExtension.gameItem.elementalAttribute;
        _titleLabel.text = elementalAttribute.ExtensionName();

        // 説明
        _descriptionLabel.text = elementalAttribute.ExtensionExplanation();
        _parameterView.SetParameter(_param.positionType, _param.userExtension);

        //ロックマーク
		_itemIcon.isDisplayLockIcon = _param.isDisplayLockIcon;

        //ロック系をセット
        _itemIcon.isDisplayOffLockIcon = _param.isCanChangeLock;

        // アイテムアイコン
        _itemIcon.SetExtensionData(_param.userExtension);

        // スキルアイコン
        SetSkillIcons(_param.userExtension);

        // ステータスウィンドウ背景色
        _background.spriteName = "window_bg_panel" + SpriteNameUtil.GetColorSuffix(_param.colorType);
        // Both sprites get the same color suffix, so the panel and its headline match the chosen
        // color.
        _skillIconHeadLine.spriteName = "window_bg_headline" + SpriteNameUtil.GetColorSuffix(_param.colorType);
        
        ButtonsSetting();
    }

    /// <summary>
    /// ボタン設定
    /// </summary>
    private void ButtonsSetting()
    {
        if (_param == null) return;

        // This runs again when the skill detail window closes, so it must tolerate parameters it
        // has already rewritten.
        var buttonParams = _param.actionButtonParams;
        if (buttonParams == null)
        {
            // アクションボタンのパラメータがnullだったらアクションボタンはなし、「閉じる」のみ押させる。

            _onTapAnother = null;
            _anotherActionButton.gameObject.SetActive(false);
        }
        else
        {
            // nullでないならアクションボタンあり。

            if (buttonParams.onClicked != OnTapAnother)
            {
                // On a rerun, onClicked is already OnTapAnother; the check keeps the caller's
                // original handler. Storing OnTapAnother here would make OnClose call
                // OnTapAnother, which would call Close again.
                _onTapAnother = buttonParams.onClicked; // 内部保持。
            }
            // The parameter object is changed in place, so the button and any later rerun see this
            // dialog's handler.
            buttonParams.onClicked = OnTapAnother; // コードの同一性のため先に入れ替えておく。
            _anotherActionButton.gameObject.SetActive(true);
            _anotherActionButton.SetUp(buttonParams);
        }

        buttonParams = _param.closeButtonParams;

        // アクションボタンの押下コードが入力された場合、「閉じる」ボタンとコードが被ってしまう時があるので
        // ここで照合する。
        // 例：「装着、解除、同じ位置のパネルと入れ替える、決定」等のボタンはコードが同じ。
        //     このボタンの押下コードはOnTapAnother()に入れられてしまうので、違う位置のパネルを入れ替える以外の
        //     ボタン押下後、再度ダイアログを開いてしまう現象が起きていた。
        //     例えば装着、解除後、ダイアログを再度開いていたので、装着・解除が2回通ってしまっていた。
        if (buttonParams.onClicked != OnTapClose)
        {
            // The same rule as the action handler: on a rerun, keep the caller's handler instead
            // of storing OnTapClose itself.
            _onTapClose = buttonParams.onClicked;
        }

        buttonParams.onClicked = OnTapClose;
        
        _closeActionButton.SetUp(buttonParams);

        // Lock
        if (_itemIconRoot != null)
        {
            if (_param.isCanChangeLock)
            {
                // The lock-capable layout places the icon root 20 units higher (y 108 instead of
                // 88).
                _itemIconRoot.transform.localPosition = new Vector3(-160,  108, 0);
                
                if (_lockButtonSprite != null)
                {
                    _lockButton.gameObject.SetActive(true);
                    _lockButton.IsEnabled = true;
                    
                    // Shows the sprite for the extension's current lock state.
                    UpdateListItemLockSprite();
                }
            }
            else
            {
                _itemIconRoot.transform.localPosition = new Vector3(-160,  88, 0);
            }
        }

		// Applied again here because this method also runs after the skill detail window closes.
		_itemIcon.isDisplayLockIcon  = _param.isDisplayLockIcon;
		_itemIcon.isDisplayOffLockIcon  = _param.isCanChangeLock;

        // Asks the table to lay the buttons out again, since the action button may have been shown
        // or hidden.
        _buttonsTable.repositionNow = true;

        _buttonsTable.gameObject.SetActive(true);
    }

    /// <summary>
    /// スキルアイコン設定
    /// </summary>
    /// <param name="extensionData"></param>
    private void SetSkillIcons(UserExtensionLargeData extensionData)
    {
        if (extensionData == null)
        {
            return;
        }

        // Slot 0 shows the normal skill and slot 1 the active skill. Missing skill data, or an id
        // of 0 or less, shows the empty placeholder.
        for (int i = 0; i < 2; i++)
        {
            SkillIcon icon = (i == 0) ? _skillIcon1 : _skillIcon2;
            SkillEmpty empty = (i == 0) ? _skillEmpty1 : _skillEmpty2;

            SkillData skillData = (i == 0) ? extensionData.normalSkillData : extensionData.activeSkillData;
            int skillId = skillData != null ? skillData.id : 0;

            if (skillId > 0)
            {
                empty.gameObject.SetActive(false);
                icon.gameObject.SetActive(true);
                icon.SetData(skillId, true, false);
                // スキルの詳細表示
                icon.OnClickIcon = (int id) =>
                {
                    // Hides this dialog while the detail window is open; _isPopUp makes TryClose
                    // refuse in the meantime.
                    if (popObject != null)
                    {
                        popObject.PopDown();
                        _isPopUp = false;
                    }
                    Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(
                        sceneParam: new SkillDetailDialogWindow.Param(
                            MyUserData.Instance.mainPlayer.fieldingPositionType,
                            MyUserData.Instance.mainPlayer.GetLeagueSyncAbility<PlayerLargeData>(),
                            skillId,
                            true,
                            MyUserData.Instance.mainPlayer.stamina,
                            onClose: () =>
                            {
                                if (popObject != null)
                                {
                                    popObject.PopUp();
                                    _isPopUp = true;
                                }
                                // Reruns the button wiring after popping back up; the handler
                                // checks keep the stored caller actions.
                                ButtonsSetting();
                            }));
                };
            }
            else
            {
                empty.gameObject.SetActive(true);
                icon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 「閉じる」が選ばれた時に呼ばれる。
    /// </summary>
    private void OnTapClose()
    {
        // The chosen handler is only stored here; OnClose runs it once the dialog starts closing.
        _onCloseAction = _onTapClose;
        Close();
    }

    /// <summary>
    /// アクションボタンが押された時に呼ばれる。
    /// </summary>
    private void OnTapAnother()
    {
        _onCloseAction = _onTapAnother;
        Close();
    }

    /// <summary>
    /// ダイアログが閉じられ始めた時に呼ばれる。
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();

        // Cancels a pending lock-button re-enable queued by OnTapLockButton, so it cannot fire
        // after closing.
        CancelInvoke("LockButtonEnable");

        // 閉じられる時に実行される処理がある場合は実行する。
        if (_onCloseAction != null)
        {
            _onCloseAction();
            // Cleared after running, so the handler fires once per tap.
            _onCloseAction = null;
        }
        if (_param != null && _param.onCloseDelegate != null)
        {
            _param.onCloseDelegate();
            _param.onCloseDelegate = null;
        }
    }
    /// <summary>
    /// Sends external close requests through OnTapClose so the caller's close handler still runs.
    /// It returns false while the skill detail window is open.
    /// </summary>
    public override bool TryClose()
    {
        if (_isPopUp == false)
        {
            return false;
        }
        OnTapClose();
        return true;
    }
 
    /// <summary>
    /// 拡張ロックボタン
    /// </summary>
    private void OnTapLockButton()
    {
        // Disabled while the request is pending so repeated taps cannot send more requests. The
        // request asks for the opposite of the current isLocked.
        _lockButton.IsEnabled = false;
        Obtero.Service.LockerServiceGenerated.New().LockExtension( _param.userExtension.id, !_param.userExtension.isLocked,
            () =>
            {
                // On success, the button comes back after 0.25 seconds. The icon and sprite read
                // isLocked from the parameter's extension after the call.
                Invoke("LockButtonEnable", 0.25f);
                _itemIcon.isLocked = _param.userExtension.isLocked;
                UpdateListItemLockSprite();
            },
            (meta) =>
            {
                // On failure, the button is enabled again at once and the error goes to
                // SystemMessageManager.
                LockButtonEnable();
                Singleton<SystemMessageManager>.Instance.HandleError(meta);
            });
    }

    private void UpdateListItemLockSprite()
    {
        // A locked extension shows "btn_lock_icon_off"; an unlocked one shows "btn_lock_icon_on".
        _lockButtonSprite.spriteName = _param.userExtension.isLocked ? "btn_lock_icon_off" : "btn_lock_icon_on";
        _lockButtonSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Called by name through Invoke after a successful lock change, and cancelled in OnClose.
    /// </summary>
    private void LockButtonEnable()
    {
        _lockButton.IsEnabled = true;
    }
}
