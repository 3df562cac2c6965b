/*
 * Base dialog that shows one item with an optional use button and a close button, tinted by a
 * color suffix. Init blanks the name and description labels, hides the button table and resets the
 * icon. InitWithParam accepts either a Param or a comma-separated string whose first field is the
 * item ID. InitWithParamInternal shows the use button only when a use callback exists, applies the
 * color to the background and button sprites, and reveals the table. Tapping use runs the use
 * callback and closes; the close callback runs from OnClose.
 */
using System;
using UnityEngine;
using Beltelio;

public class CutieItemDialogWindowBase : WindowSceneRoot
{
	[SerializeField]
	protected UISprite _background;

	[SerializeField]
	protected UISprite[] _buttonSprite;

	[SerializeField]
	protected UILabel _nameLabel;

	[SerializeField]
	protected ItemIcon _itemIcon;

	[SerializeField]
	protected UILabel _descriptionLabel;

	[SerializeField]
	protected Button _useButton;

	[SerializeField]
	protected UITable _buttonsTable;

	[SerializeField]
	protected NumberImage _amountNumber;

    /// <summary>
    /// ボタンがクリックされた時の処理
    /// </summary>
    public delegate void OnClickButton();

    /// <summary>
    /// パラメータ
    /// </summary>
    public class Param
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="itemId">アイテムID</param>
        /// <param name="closeButtonFunction">closeボタン時の処理</param>
        /// <param name="useButtonFunction">使うボタン時の処理</param>
        public Param(int itemId, OnClickButton closeButtonFunction = null, OnClickButton useButtonFunction = null)
        {
            // This constructor always picks the pink color; the other one takes the color
            // explicitly.
            this.colorType = SpriteNameUtil.ColorType.Pink;
            this.itemId = itemId;
            this.closeButtonFunction = closeButtonFunction;
            this.useButtonFunction = useButtonFunction;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="colorType">カラーの種類</param>
        /// <param name="itemId">アイテムID</param>
        /// <param name="closeButtonFunction">closeボタン時の処理</param>
        /// <param name="useButtonFunction">使うボタン時の処理</param>
        public Param(SpriteNameUtil.ColorType colorType, int itemId, OnClickButton closeButtonFunction = null, OnClickButton useButtonFunction = null)
        {
            this.colorType = colorType;
            this.itemId = itemId;
            this.closeButtonFunction = closeButtonFunction;
            this.useButtonFunction = useButtonFunction;
        }

        /// <summary>
        /// カラーの種類
        /// </summary>
        public SpriteNameUtil.ColorType colorType { get; private set; }
        /// <summary>
        /// アイテムID
        /// </summary>
        public int itemId { get; private set; }
        /// <summary>
        /// closeボタン時の処理
        /// </summary>
        public OnClickButton closeButtonFunction { get; private set; }
        /// <summary>
		/// 使うボタン時の処理
        /// </summary>
        public OnClickButton useButtonFunction { get; private set; }
    }

    /// <summary>
    /// Set in InitWithParam; stays null if the parameter was neither a Param nor a parsable ID
    /// string.
    /// </summary>
    protected Param _param;
    /// <summary>
    /// When false, TryClose refuses back requests and leaves the window open; nothing in this class
    /// sets it to false.
    /// </summary>
    protected bool _isPopUp = true;
    /// <summary>
    /// Shared comma separator for splitting the string form of the scene parameter.
    /// </summary>
    protected readonly static string[] seperators = new string[] { "," };

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the use and close buttons
        WireTaps(new GameObject[] { _useButton.gameObject }, new string[] { "OnTapUse" });
        WireTaps("OnTapClose");
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();

        _nameLabel.text = string.Empty;
        _descriptionLabel.text = string.Empty;
        // The button table stays hidden until InitWithParamInternal has set the button state and
        // repositioned it.
        _buttonsTable.gameObject.SetActive(false);

        _itemIcon.FormatData();
    }

    /// <summary>
    /// パラメータ付き初期化
    /// </summary>
    /// <param name="sceneParam">Paramもしくは,区切りのアイテムID</param>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        if (sceneParam is string)
        {
            try
            {
                // Only the first comma field is used: "105,3" gives item ID 105 and ignores the
                // rest. The resulting Param is pink with no callbacks, so the use button is
                // hidden.
                string[] arr = ((string)sceneParam).Split(seperators, System.StringSplitOptions.None);
                if (arr != null && 1 <= arr.Length)
                {
                    int itemId = int.Parse(arr[0]);
                    _param = new Param(itemId);
                }
            }
            catch (Exception)
            {
                // A non-numeric or out-of-range first field lands here, and _param keeps whatever
                // it held before; if it was still null, InitWithParamInternal is skipped and the
                // table stays hidden.
                Debug.LogError("錯誤的參數:" + sceneParam);
            }
        }
        else
        {
            // Any object that is not a Param gives null here.
            _param = sceneParam as Param;
        }

        if (_param != null)
        {
            this.InitWithParamInternal();
        }
    }

    /// <summary>
    /// パラメータ付き初期化
    /// </summary>
    protected void InitWithParamInternal()
    {
        if (_param != null)
        {
            // The use button appears only when a use callback was supplied.
            _useButton.gameObject.SetActive(!(null == _param.useButtonFunction));

            var colorSuffix = SpriteNameUtil.GetColorSuffix(_param.colorType);
            // The background and every button sprite take the same color suffix, so they always
            // match the Param's color.
            _background.spriteName = "window_bg_panel" + colorSuffix;
            foreach (var buttonSprite in _buttonSprite)
            {
                buttonSprite.spriteName = "btn_l" + colorSuffix;
            }
        }

        // Repositioning is flagged before the table is shown so the layout accounts for whether
        // the use button is visible.
        _buttonsTable.repositionNow = true;
        _buttonsTable.gameObject.SetActive(true);
    }

    /// <summary>
    /// 閉じるボタンタップ
    /// </summary>
    void OnTapClose()
    {
        Close();
    }

    /// <summary>
    /// 戻るが実行できるか
    /// </summary>
    /// <returns>実行できるならtrue</returns>
    public override bool TryClose()
    {
        if (_isPopUp)
        {
            OnTapClose();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 使うタップ
    /// </summary>
    void OnTapUse()
    {
        // The use callback runs before Close, while the window is still open.
        if (_param != null && _param.useButtonFunction != null)
        {
            _param.useButtonFunction();
        }

        Close();
    }

    /// <summary>
    /// 終了
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        // The close callback runs after the base close handling; it is called from OnClose rather
        // than OnTapClose, so it is not tied to which control closed the window.
        if (_param != null && _param.closeButtonFunction != null)
        {
            _param.closeButtonFunction();
        }
    }
}
